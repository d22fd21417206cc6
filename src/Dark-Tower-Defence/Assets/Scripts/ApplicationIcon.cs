/*
 * Turns a desktop icon into a launcher for one of five application windows. Awake picks the target
 * by the icon GameObject's own name, records the title used on the task bar, and wires the
 * button's clicks to that window on the DesktopManager found among the parents. StartApplication
 * acts on the separately assigned window field instead. It activates and raises that window, sends
 * the window's first tip to the mail window on the first open only, and registers a task-bar entry
 * under the recorded title.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ApplicationIcon : MonoBehaviour
{
    public DesktopManager desktopManager;
    public GameObject window;
    private string applicationName;

    private void Awake()
    {
        // The DesktopManager is searched for up the hierarchy, so the icon must sit below one,
        // since every branch below dereferences it.
        desktopManager = GetComponentInParent<DesktopManager>();

        // A name matching none of the five branches leaves applicationName null and adds no click
        // listeners. Button listeners run in the order they are added, so each click raises the
        // window before unhiding it.
        if (this.name.Equals("DarkTowerMarketIcon"))
        {
            applicationName = "Dark Tower Market";
            GetComponent<Button>().onClick.AddListener(desktopManager.storeApplicationWindow.GetComponent<Window>().BringWindowToFront);
            GetComponent<Button>().onClick.AddListener(desktopManager.storeApplicationWindow.GetComponent<Window>().UnHide);
        }
        else if(this.name.Equals("SoftwareSiegeIcon"))
        {
            applicationName = "Software Siege";
            GetComponent<Button>().onClick.AddListener(desktopManager.towerApplicationWindow.GetComponent<Window>().BringWindowToFront);
            GetComponent<Button>().onClick.AddListener(desktopManager.towerApplicationWindow.GetComponent<Window>().UnHide);
        }else if(this.name.Equals("ByteCoinMinerIcon"))
        {
            applicationName = "Byte Coin Miner";
            GetComponent<Button>().onClick.AddListener(desktopManager.minerApplicationWindow.GetComponent<Window>().BringWindowToFront);
            GetComponent<Button>().onClick.AddListener(desktopManager.minerApplicationWindow.GetComponent<Window>().UnHide);
        }
        else if(this.name.Equals("SettingsIcon"))
        {
            applicationName = "Settings";
            GetComponent<Button>().onClick.AddListener(desktopManager.settingsApplicationWindow.GetComponent<Window>().BringWindowToFront);
            GetComponent<Button>().onClick.AddListener(desktopManager.settingsApplicationWindow.GetComponent<Window>().UnHide);
        }
        else if(this.name.Equals("TowerAnalysisIcon"))
        {
            applicationName = "Tower Analysis";
            GetComponent<Button>().onClick.AddListener(desktopManager.analysisApplicationWindow.GetComponent<Window>().BringWindowToFront);
            GetComponent<Button>().onClick.AddListener(desktopManager.analysisApplicationWindow.GetComponent<Window>().UnHide);
        }
    }

    public void StartApplication()
    {
        Debug.Log("Pressed Application");

        if(window)
        {
            // Opens the window
            window.SetActive(true);
            window.GetComponent<Window>().BringWindowToFront();

            // The flag is set before the mail is sent, so the first tip goes out only once per
            // Window. windowTips must hold at least one entry.
            if(!window.GetComponent<Window>().hasBeenOpened)
            {
                window.GetComponent<Window>().hasBeenOpened = true;
                desktopManager.mailApplicationWindow.GetComponent<MailWindow>().AddMail(window.GetComponent<Window>().windowTips[0]);
            }
        }
        else
        {
            Debug.Log("Window is null somehow " + this.gameObject.name, this.gameObject);
            return;
        }

        // Adds a task button to the TaskBar
        desktopManager.taskBar.GetComponent<TaskBar>().AddTask(applicationName, window.GetComponent<Window>());
    }
}
