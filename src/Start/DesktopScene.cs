/*
 * Assembles every object of the desktop scene from code, in one call to Build. GameData supplies
 * sprites, clips, towers and texts by name, and ScenePrefabs is built from it. Each builder below
 * returns the object whose script still needs wiring. Build then links the pieces across builders:
 * the miner window to the popup, warning and victory windows; DesktopManager to the screens,
 * icons, windows, task bar and tower defense manager; and each icon to its click handler. Later
 * siblings draw over earlier ones, so creation order also sets what covers what on screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Builds the desktop scene as the editor held it: the managers, the canvas with the desktop, its icons, windows
// and taskbar, the prefabs (under the inactive root "Prefabs") and the data. Loading wakes the components in the
// order they are added here, so the scripts that others call while waking are added first, DesktopManager (whose
// Awake deactivates the application windows) after every window and the taskbar, the icons' scripts last
public static partial class DesktopScene
{
    /// <summary>
    /// Given to SceneSwitcherUtil as its target, so the switcher points back at this same scene.
    /// </summary>
    public const string sceneName = "Desktop";

    /// <summary>
    /// Takes no input and returns nothing; the objects reach each other only through the fields set
    /// here and in the builders.
    /// </summary>
    public static void Build()
    {
        GameData data = GameData.Create();
        // The prefabs are built from the same data, so the data must exist first.
        ScenePrefabs prefabs = ScenePrefabs.Build(data);

        // Kept so it can be handed to DesktopManager once that exists, near the end of Build.
        TowerDefenseManager towerDefenseManager = BuildTowerDefenseManager(data, prefabs);
        BuildAudioManager();
        new GameObject("BackgroundVideoPlayer").AddComponent<BackgroundVideoPlayer>();
        new GameObject("SceneSwitcher").AddComponent<SceneSwitcherUtil>().targetScene = sceneName;

        // The canvas and the desktop both span 1920 x 1080, matching the scaler's reference
        // resolution, so every position below is given in that space.
        GameObject canvas = SceneUi.MakeUI("Canvas", null, 0f, 0f, 1920f, 1080f);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
        GameObject desktop = SceneUi.MakeUI("Desktop", canvas.transform, 0f, 0f, 1920f, 1080f);
        desktop.AddComponent<Image>().sprite = data.GetSprite("Wallpaper");

        // 1. The icons (their scripts are added once the desktop manager is)
        GameObject icons = SceneUi.MakeUI("Icons", desktop.transform, 20f, 100f, 120f, 960f);
        // The index stacks the icons from the top of the column; the y positions are worked
        // through in BuildIcon.
        Button towerIcon = BuildIcon("SoftwareSiegeIcon", "Software Siege", icons.transform, 0, data);
        Button storeIcon = BuildIcon("DarkTowerMarketIcon", "Dark Tower Market", icons.transform, 1, data);
        Button minerIcon = BuildIcon("ByteCoinMinerIcon", "Byte Coin Miner", icons.transform, 2, data);
        Button analysisIcon = BuildIcon("TowerAnalysisIcon", "Tower Analysis", icons.transform, 3, data);
        Button settingsIcon = BuildIcon("SettingsIcon", "Settings", icons.transform, 4, data);

        // 2. The windows
        TowerDefenseWindow towerWindow = BuildSoftwareSiegeWindow(desktop.transform, data);
        StoreWindow storeWindow = BuildStoreWindow(desktop.transform, data);
        MinerWindow minerWindow = BuildMinerWindow(desktop.transform, data);
        SettingsWindow settingsWindow = BuildSettingsWindow(desktop.transform, data);
        AnalysisWindow analysisWindow = BuildAnalysisWindow(desktop.transform, data);
        MailWindow mailWindow = BuildMailWindow(desktop.transform, data);
        WarningWindow warningWindow = BuildWarningWindow(desktop.transform);
        VictoryWindow victoryWindow = BuildVictoryWindow(desktop.transform);

        // 3. The six objects above every window, last
        PopupWindow popupWindowTemplate = BuildPopupWindowTemplate(desktop.transform);
        GameObject volumePanel = BuildVolumePanel(desktop.transform, data);
        BuildTowerImageDrag(desktop.transform, data);
        TaskBar taskBar = BuildTaskBar(desktop.transform, data, volumePanel);
        GameObject startScreen = BuildStartScreen(desktop.transform, data);
        GameObject loseScreen = BuildLoseScreen(desktop.transform, data);

        // The three windows the miner window refers to are built after it, so their references can
        // only be set here.
        minerWindow.popupTemplate = popupWindowTemplate.gameObject;
        minerWindow.warningWindow = warningWindow.gameObject;
        minerWindow.victoryWindow = victoryWindow.gameObject;

        // The desktop manager, its serialized fields set
        DesktopManager desktopManager = desktop.AddComponent<DesktopManager>();
        desktopManager.startScreen = startScreen;
        desktopManager.loseScreen = loseScreen;
        desktopManager.towerApplicationIcon = towerIcon.gameObject;
        desktopManager.storeApplicationIcon = storeIcon.gameObject;
        desktopManager.minerApplicationIcon = minerIcon.gameObject;
        desktopManager.settingsApplicationIcon = settingsIcon.gameObject;
        desktopManager.analysisApplicationIcon = analysisIcon.gameObject;
        desktopManager.towerApplicationWindow = towerWindow.gameObject;
        desktopManager.storeApplicationWindow = storeWindow.gameObject;
        desktopManager.minerApplicationWindow = minerWindow.gameObject;
        desktopManager.settingsApplicationWindow = settingsWindow.gameObject;
        desktopManager.analysisApplicationWindow = analysisWindow.gameObject;
        desktopManager.mailApplicationWindow = mailWindow.gameObject;
        desktopManager.taskBar = taskBar.gameObject;
        desktopManager.towerDefenseManager = towerDefenseManager;

        // The icons' scripts: a click starts the application (DesktopManager gives the icons their windows, but
        // not the settings icon's)
        Button[] iconButtons = { towerIcon, storeIcon, minerIcon, analysisIcon, settingsIcon };
        for (int i = 0; i < iconButtons.Length; i++)
        {
            ApplicationIcon applicationIcon = iconButtons[i].gameObject.AddComponent<ApplicationIcon>();
            // The handler is the ApplicationIcon just added, so the component must exist before
            // the listener is wired.
            iconButtons[i].onClick.AddListener(applicationIcon.StartApplication);
            // Each icon also gets the hover cursor from the data.
            iconButtons[i].gameObject.AddComponent<ChangeCursor>().hoverHand = data.hoverHand;
        }
        // GetComponent finds the ApplicationIcon added in the loop, so this line must stay after
        // the loop.
        settingsIcon.GetComponent<ApplicationIcon>().window = settingsWindow.gameObject;
    }

    /// <summary>
    /// Creates the manager and fills its serialized fields from the prefabs and the data; nothing
    /// here depends on other scene objects.
    /// </summary>
    private static TowerDefenseManager BuildTowerDefenseManager(GameData data, ScenePrefabs prefabs)
    {
        TowerDefenseManager towerDefenseManager = new GameObject("TowerDefenseManager").AddComponent<TowerDefenseManager>();
        towerDefenseManager.enemyPrefab = prefabs.enemy;
        // The three tower prefabs go in this fixed order: attack, cash generation, support.
        towerDefenseManager.towerPrefabs = new GameObject[] { prefabs.attackTower, prefabs.cashGenerationTower, prefabs.supportTower };
        towerDefenseManager.towerDefenseCameraPrefab = prefabs.towerDefenseCamera;
        towerDefenseManager.towerDefensePostProcessVolumePrefab = prefabs.towerDefensePostProcessVolume;
        towerDefenseManager.waveData = data.waves;
        towerDefenseManager.mapData = prefabs.maps;
        // Each clip is looked up in the data by name.
        towerDefenseManager.waveStartClip = data.GetClip("WaveStart");
        towerDefenseManager.waveEndClip = data.GetClip("WaveEnd");
        towerDefenseManager.victoryClip = data.GetClip("Victory");
        towerDefenseManager.defeatClip = data.GetClip("Defeat");
        towerDefenseManager.takeDamageClip = data.GetClip("TakeDamage");
        return towerDefenseManager;
    }

    /// <summary>
    /// Puts three AudioSources on one object and hands them to AudioManager in order: tower, UI and
    /// special. Each category then plays through its own source. The manager is not returned;
    /// nothing in Build keeps a reference to it.
    /// </summary>
    private static void BuildAudioManager()
    {
        GameObject audioObject = new GameObject("AudioManager");
        AudioManager audioManager = audioObject.AddComponent<AudioManager>();
        audioManager.towerSource = audioObject.AddComponent<AudioSource>();
        audioManager.uiSource = audioObject.AddComponent<AudioSource>();
        audioManager.specialSource = audioObject.AddComponent<AudioSource>();
    }

    // A desktop icon: its logo, its name below, and a button
    private static Button BuildIcon(string iconName, string label, Transform icons, int index, GameData data)
    {
        // y = 840 - index * 130, so index 0 sits at 840 and index 4 at 320, leaving 10 units
        // between the 120-high icons.
        GameObject icon = SceneUi.MakeUI(iconName, icons, 0f, 840f - index * 130f, 120f, 120f);
        icon.AddComponent<Image>().sprite = data.GetSprite(iconName.Replace("Icon", "Logo"));
        Button button = icon.AddComponent<Button>();
        // The label is a 30-high strip along the bottom edge of the icon.
        SceneUi.MakeText("Label", icon.transform, label, 0f, 0f, 120f, 30f);
        return button;
    }

    /// <summary>
    /// The panel is returned so the task bar can show it through its volume button. The slider
    /// drives VolumePanel.setVolume, which holds the scene's audio mixer.
    /// </summary>
    private static GameObject BuildVolumePanel(Transform desktop, GameData data)
    {
        GameObject panel = SceneUi.MakeUI("VolumePanel", desktop, 1640f, 50f, 260f, 60f);
        panel.AddComponent<Image>().sprite = data.GetSprite("VolumePanelBackground");
        VolumePanel volumePanel = panel.AddComponent<VolumePanel>();
        volumePanel.audioMixer = data.audioMixer;
        SceneUi.MakeSlider("VolumeSlider", panel.transform, 20f, 15f, 220f, 30f).onValueChanged.AddListener(volumePanel.setVolume);
        return panel;
    }

    // The image following the mouse while a tower from the store is dragged; its first child shows the range
    private static void BuildTowerImageDrag(Transform desktop, GameData data)
    {
        // The Image is added before TowerImageDrag, and the range circle child is made before it
        // too, so both exist when the script is attached.
        GameObject drag = SceneUi.MakeUI("TowerImageDrag", desktop, 0f, 0f, 64f, 64f);
        drag.AddComponent<Image>();
        // At 320 x 320, the circle is five times the 64 x 64 tower image.
        SceneUi.MakeImage("RangeDisplay", drag.transform, data.GetSprite("RangeCircle"), 0f, 0f, 320f, 320f);
        drag.AddComponent<TowerImageDrag>();
    }

    /// <summary>
    /// Builds the bar along the bottom 50 units of the desktop. From left to right it holds the
    /// task button area, then mail, settings and volume buttons, then the clock. It returns the
    /// TaskBar with its sprites, mail image and volume panel set.
    /// </summary>
    private static TaskBar BuildTaskBar(Transform desktop, GameData data, GameObject volumePanel)
    {
        GameObject bar = SceneUi.MakeUI("TaskBar", desktop, 0f, 0f, 1920f, 50f);
        bar.AddComponent<Image>().sprite = data.GetSprite("TaskBarBackground");
        TaskBar taskBar = bar.AddComponent<TaskBar>();

        // The template of the task buttons, copied for each open application
        GameObject container = SceneUi.MakeUI("TaskContainer", bar.transform, 10f, 0f, 1400f, 50f);
        // The template is deactivated below, so it never shows itself; it only serves as the model
        // for the task buttons.
        GameObject template = SceneUi.MakeUI("TaskButtonTemp", container.transform, 0f, 0f, 200f, 50f);
        template.AddComponent<Button>();
        SceneUi.MakeImage("TaskImage", template.transform, null, 5f, 5f, 40f, 40f);
        SceneUi.MakeText("TaskName", template.transform, "", 50f, 0f, 150f, 50f);
        template.SetActive(false);

        // The buttons sit at x 1450, 1510 and 1570, each 50 wide, so they start 40 units past the
        // end of the 1400-wide task area, which ends at 1410.
        Button mailButton = SceneUi.MakeButton("MailButton", bar.transform, "", 1450f, 0f, 50f, 50f);
        mailButton.onClick.AddListener(taskBar.OpenMail);
        // The mail icon starts on the no-mail sprite, the same sprite set as noMailImage below.
        Image mailIcon = SceneUi.MakeImage("MailIconImage", mailButton.transform, data.GetSprite("NoMail"), 5f, 5f, 40f, 40f);
        SceneUi.MakeButton("SettingsButton", bar.transform, "", 1510f, 0f, 50f, 50f).onClick.AddListener(taskBar.OpenSettings);
        SceneUi.MakeButton("VolumeButton", bar.transform, "", 1570f, 0f, 50f, 50f).onClick.AddListener(taskBar.OpenVolumePanel);
        SceneUi.MakeText("Clock", bar.transform, "", 1700f, 0f, 200f, 50f).gameObject.AddComponent<TaskbarClock>();

        // Task images in TaskBar's order: Dark Tower Market, Software Siege, Byte Coin Miner, Settings, Tower Analysis
        taskBar.taskImagesHolder = new Sprite[]
        {
            data.GetSprite("DarkTowerMarketLogo"), data.GetSprite("SoftwareSiegeLogo"), data.GetSprite("ByteCoinMinerLogo"),
            data.GetSprite("SettingsLogo"), data.GetSprite("TowerAnalysisLogo")
        };
        taskBar.haveMailImage = data.GetSprite("HaveMail");
        taskBar.noMailImage = data.GetSprite("NoMail");
        taskBar.mailImage = mailIcon;
        taskBar.volumePanel = volumePanel;
        // The Animator is placed on the mail icon image, the same object that mailImage refers to.
        taskBar.notificationAnimator = mailIcon.gameObject.AddComponent<Animator>();
        return taskBar;
    }

    // The boot screen: one text per line that BootText types
    private static GameObject BuildStartScreen(Transform desktop, GameData data)
    {
        // The same array fills BootText, so the number of text objects always equals the number of
        // lines.
        string[] bootLines =
        {
            "ByteOS 1.0 - starting up",
            "Checking memory... 640K OK",
            "Loading Byte Coin Miner drivers... OK",
            "Starting desktop..."
        };

        GameObject screen = SceneUi.MakeUI("StartScreen", desktop, 0f, 0f, 1920f, 1080f);
        screen.AddComponent<Image>().sprite = data.GetSprite("BootBackground");
        for (int i = 0; i < bootLines.Length; i++)
        {
            // Named BootLine1 to BootLine4 and placed 40 apart from the top: y 1000, 960, 920,
            // 880.
            SceneUi.MakeText("BootLine" + (i + 1), screen.transform, "", 40f, 1000f - i * 40f, 1200f, 40f);
        }
        screen.AddComponent<BootText>().textToWrite = bootLines;
        return screen;
    }

    /// <summary>
    /// A full-screen cover. It is returned only so DesktopManager can hold it; no script is added
    /// here.
    /// </summary>
    private static GameObject BuildLoseScreen(Transform desktop, GameData data)
    {
        GameObject screen = SceneUi.MakeUI("LoseScreen", desktop, 0f, 0f, 1920f, 1080f);
        screen.AddComponent<Image>().sprite = data.GetSprite("LoseBackground");
        // 800 wide at x 560 leaves 560 on each side of 1920, and y 520 to 560 straddles the
        // middle, 540.
        SceneUi.MakeText("LoseText", screen.transform, "Miner integrity lost. Your ByteCoins are gone. Rebooting...", 560f, 520f, 800f, 40f);
        return screen;
    }
}
