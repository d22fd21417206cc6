/*
 * Drives the desktop shell around the tower-defense game. On wake it finds icons and windows among
 * its children by object name, links each icon to its window, hides the windows and confines the
 * cursor. A start screen covers the desktop for ten seconds while the mail window's introduction
 * coroutine runs. Left clicks inside the game viewport go to the tower-defense manager to select a
 * tower. On defeat the lose screen shows for ten seconds, then the start screen returns and the
 * same ten-second delay to the desktop repeats, with windows, tasks and popups cleared along the
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.UI;

public class DesktopManager : MonoBehaviour
{
    public GameObject startScreen;
    public GameObject loseScreen;

    [Header("Application Icons")]
    [SerializeField] public GameObject towerApplicationIcon;
    [SerializeField] public GameObject storeApplicationIcon;
    [SerializeField] public GameObject minerApplicationIcon;
    [SerializeField] public GameObject settingsApplicationIcon;
    [SerializeField] public GameObject analysisApplicationIcon;

    [Header("Application Windows")]
    [SerializeField] public GameObject towerApplicationWindow;
    [SerializeField] public GameObject storeApplicationWindow;
    [SerializeField] public GameObject minerApplicationWindow;
    [SerializeField] public GameObject settingsApplicationWindow;
    [SerializeField] public GameObject analysisApplicationWindow;
    [SerializeField] public GameObject mailApplicationWindow;

    [Header("Desktop Objects")]
    [SerializeField] public GameObject taskBar;
    [SerializeField] public TowerDefenseManager towerDefenseManager;


    [Header("Bank Objects")]
    private TextMeshProUGUI cashText;
    private TextMeshProUGUI healthText;


    [Header("Object References")]
    [HideInInspector] public GameViewPort gameViewPort;
    private Mouse cm;

    /// <summary>
    /// Order matters: SetIconRefs must fill the icon fields before SetWindowRefs writes windows
    /// into their ApplicationIcon components, and both must run before DeactivateWindows, because
    /// the child searches used there skip inactive objects.
    /// </summary>
    private void Awake()
    {
        towerDefenseManager = FindObjectOfType<TowerDefenseManager>();
        gameViewPort = FindObjectOfType<GameViewPort>();
        SetIconRefs(); 
        SetWindowRefs();
        taskBar = GetComponentInChildren<TaskBar>().gameObject;
        DeactivateWindows();
        cm = Mouse.current;
        Cursor.lockState = CursorLockMode.Confined;
        loseScreen.SetActive(false);
        // Needs towerDefenseManager found above; if FindObjectOfType returned null, this
        // subscription would throw.
        towerDefenseManager.OnDefeat.AddListener(SwitchToLoseScreen);
    }

    private void Start()
    {
        StartCoroutine(SwitchToDesktop());
        StartCoroutine(mailApplicationWindow.GetComponent<MailWindow>().startIntroduction());
    }

    private void Update()
    {
        // A selection needs both a press this frame and the pointer over the viewport, as tracked
        // by GameViewPort's enter and exit events.
        if (cm.leftButton.wasPressedThisFrame && gameViewPort.IsMouseOverGameWindow()) towerDefenseManager.SelectTowerAtMouseCursor();
    }

    private IEnumerator SwitchToDesktop()
    {
        yield return new WaitForSeconds(10f);
        ClearPopupWindows();
        startScreen.SetActive(false);
    }

    /// <summary>
    /// Timeline on defeat: the lose screen shows at once, the start screen after 10 s
    /// (SwitchToStartScreen), and the desktop after 10 s more (SwitchToDesktop), so about 20 s in
    /// all.
    /// </summary>
    public void SwitchToLoseScreen()
    {
        loseScreen.SetActive(true);
        StartCoroutine(SwitchToStartScreen());
        DeactivateWindows();
        taskBar.GetComponent<TaskBar>().ClearAllTasks();
        ClearPopupWindows();
    }

    /// <summary>
    /// Destroy all popup windows except the template.
    /// </summary>
    private void ClearPopupWindows()
    {
        // FindObjectsOfType returns only active objects, so inactive popups are left alone; the
        // template is spared by an exact name match.
        PopupWindow[] popupWindows = FindObjectsOfType<PopupWindow>();
        for (int i = 0; i < popupWindows.Length; i++)
        {
            if (!popupWindows[i].gameObject.name.Equals("PopupWindowTemplate")) Destroy(popupWindows[i].gameObject);
        }
    }

    private void DeactivateWindows()
    {
        towerApplicationWindow.SetActive(false);
        storeApplicationWindow.SetActive(false);
        minerApplicationWindow.SetActive(false);
        settingsApplicationWindow.SetActive(false);
        analysisApplicationWindow.SetActive(false);
        mailApplicationWindow.SetActive(false);
    }

    IEnumerator SwitchToStartScreen()
    {
        yield return new WaitForSeconds(10f);
        startScreen.SetActive(true);
        loseScreen.SetActive(false);
        ClearPopupWindows();
        // Reuses the same 10 s delay as at game start, after which the desktop reappears.
        StartCoroutine(SwitchToDesktop());
    }

    private void SetWindowRefs()
    {
        // Windows are matched by exact GameObject name, and an unmatched name leaves the inspector
        // value in place. The settings and mail windows get no icon link here.
        Window[] windows = GetComponentsInChildren<Window>();
        for (int i = 0; i < windows.Length; i++)
        {
            if (windows[i].gameObject.name.Equals("DarkTowerMarketApplication"))
            {
                storeApplicationWindow = windows[i].gameObject;
                storeApplicationIcon.GetComponent<ApplicationIcon>().window = storeApplicationWindow;
            }
            else if (windows[i].gameObject.name.Equals("SoftwareSiegeApplication"))
            {
                towerApplicationWindow = windows[i].gameObject;
                towerApplicationIcon.GetComponent<ApplicationIcon>().window = towerApplicationWindow;
            }
            else if (windows[i].gameObject.name.Equals("ByteCoinMinerApplication"))
            {
                minerApplicationWindow = windows[i].gameObject;
                minerApplicationIcon.GetComponent<ApplicationIcon>().window = minerApplicationWindow;
            }
            else if (windows[i].gameObject.name.Equals("SettingsApplication"))
            {
                settingsApplicationWindow = windows[i].gameObject;
            }
            else if (windows[i].gameObject.name.Equals("TowerAnalysisApplication"))
            {
                analysisApplicationWindow = windows[i].gameObject;
                analysisApplicationIcon.GetComponent<ApplicationIcon>().window = analysisApplicationWindow;
            }
            else if (windows[i].gameObject.name.Equals("MailApplication"))
            {
                mailApplicationWindow = windows[i].gameObject;
            }
        }
    }

    private void SetIconRefs()
    {
        // Only Button children with these four names are picked up; the settings icon is not
        // searched, so settingsApplicationIcon keeps its inspector value.
        Button[] buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].gameObject.name.Equals("DarkTowerMarketIcon"))
            {
                storeApplicationIcon = buttons[i].gameObject;
            }
            else if (buttons[i].gameObject.name.Equals("SoftwareSiegeIcon"))
            {
                towerApplicationIcon = buttons[i].gameObject;
            }
            else if (buttons[i].gameObject.name.Equals("ByteCoinMinerIcon"))
            {
                minerApplicationIcon = buttons[i].gameObject;
            }
            else if (buttons[i].gameObject.name.Equals("TowerAnalysisIcon"))
            {
                analysisApplicationIcon = buttons[i].gameObject;
            }
        }
    }
}
