/*
 * Confirmation dialog for closing the miner window. Awake finds the proceed and cancel buttons by
 * name, wires them up and hides the dialog. Proceeding removes the miner task, stops tower defense
 * and hides both windows; cancelling only hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;


public class WarningWindow : Window
{
    public MinerWindow minerWindow;

    public Button proceedButton;
    public Button cancelButton;

    void OnEnable()
    {

        // Opens over the miner window's last recorded position.
        transform.position = minerWindow.windowPosition;

        BringWindowToFront();
    }

    protected override void Awake()
    {
        base.Awake();

        Button[] tempButtonList = GetComponentsInChildren<Button>();

        // Names must be exactly CancelButton and ProceedButton, or the listener hookup below
        // fails.
        foreach (Button button in tempButtonList)
        {
            GameObject temp = button.gameObject;

            if (temp.name.Equals("CancelButton"))
            {
                cancelButton = button;
            }
            if (temp.name.Equals("ProceedButton"))
            {
                proceedButton = button;
            }
        }

        proceedButton.onClick.AddListener(CloseGame);
        cancelButton.onClick.AddListener(Cancel);

        // Hidden after wiring, so the listeners are in place before the first show.
        this.gameObject.SetActive(false);
    }

    void CloseGame()
    {
        desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Byte Coin Miner");

        desktopManager.towerDefenseManager.StopTowerDefense();

        minerWindow.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    void Cancel()
    {
        this.gameObject.SetActive(false);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        this.gameObject.SetActive(false);
    }
}
