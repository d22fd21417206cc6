/*
 * Popup shown on the tower defense victory event. It shows the player's cash as the score and
 * destroys popup windows other than the template.
 */
using UnityEngine;
using TMPro;

public class VictoryWindow : Window
{

    public TextMeshProUGUI scoreText;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        desktopManager.towerDefenseManager.OnVictory.AddListener(ShowVictory);
        // Start runs only once, so the listener stays subscribed after the window hides itself
        // here.
        gameObject.SetActive(false);
    }

    public override void CloseWindow()
    {
        
        base.CloseWindow();
        gameObject.SetActive(false);
    }



    private void ShowVictory()
    {
        gameObject.SetActive(true);
        BringWindowToFront();

        scoreText.text = "" + desktopManager.towerDefenseManager.playerCash;


        ClearPopupWindows();

    }

    private void ClearPopupWindows()
    {
        PopupWindow[] popupWindows = GameObject.FindObjectsOfType<PopupWindow>();

        for (int i = 0; i < popupWindows.Length; i++)
        {
            // The object named PopupWindowTemplate is kept; every other popup found is destroyed.
            if (!popupWindows[i].gameObject.name.Equals("PopupWindowTemplate"))
                Destroy(popupWindows[i].gameObject);
        }
    }

}
