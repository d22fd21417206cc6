/*
 * Window for the tower defense game. It sizes itself between fixed minimums and limits taken from
 * the screen resolution. It then shows a wait panel until the game manager reports a game in
 * progress.
 */
using UnityEngine;

public class TowerDefenseWindow : Window
{
    public GameObject waitPanel;
    public GameObject gameView;

    protected override void Start()
    {
        base.Start();

        // Subscribes first, then matches the current state, so a game already running when the
        // window starts still shows as active.
        desktopManager.towerDefenseManager.OnGameStarted.AddListener(SetGameActive);
        desktopManager.towerDefenseManager.OnGameEnded.AddListener(SetGameWaiting);

        if (desktopManager.towerDefenseManager.IsGameInProgress())
        {
            SetGameActive();
        }
        else
        {
            SetGameWaiting();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        minHeight = 360;
        minWidth = 640;
        //these two variables should NEVER exceed the resolution size or the upper limit of the screen
        maxHeight = Screen.currentResolution.height - Screen.currentResolution.height / 8;
        maxWidth = Screen.currentResolution.width - Screen.currentResolution.width / 8;

        canChangeSize = true;

        // At 1920×1080, maxWidth is 1920 − 240 = 1680 and maxHeight is 1080 − 135 = 945, so the
        // start size is (1680+640)/2 = 1160 by (945+360)/2 = 652.5.
        windowDimensions = new Vector2((maxWidth + minWidth) / 2,
            (maxHeight + minHeight) / 2);

        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Also drops the taskbar button before deactivating.
        desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Software Siege");
        gameObject.SetActive(false);

    }

    public override void MinimizeWindow()
    {
        base.MinimizeWindow();
    }

    public void SetGameActive()
    {
        // Sends windowTips[1] as mail each time a game starts, so windowTips needs at least two
        // entries.
        desktopManager.mailApplicationWindow.GetComponent<MailWindow>().AddMail(window.GetComponent<Window>().windowTips[1]);
        waitPanel.SetActive(false);
    }

    public void SetGameWaiting()
    {
        waitPanel.SetActive(true);
    }
}
