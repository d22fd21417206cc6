/*
 * Builds each application window that Build in DesktopScene places on the desktop. Each builder
 * calls SceneUi.MakeWindow to make a titled window of its script type, position and size, then
 * looks up its tips by the window's object name. It then adds the children the window's script
 * looks for and fills the fields the script reads. Several windows get two panels over one
 * rectangle, where the later-built panel draws on top: game view and wait panel, mining settings
 * and mining information, information and wait panel. The constants fix where the game window
 * sits, and the resolution list fills the settings dropdown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The application windows of the desktop, with the children and fields their scripts look for
public static partial class DesktopScene
{
    // The world that the game view shows: Software Siege sizes itself to 1160 x 652.5 and maps the mouse over
    // its lower 1160 x 622.5 (below the window bar) onto the camera's view
    public const float softwareSiegeX = 160f;
    /// <summary>
    /// With the 1160 x 652.5 window placed here, its right edge falls at 1320 and its top at
    /// 1052.5, inside the 1920 x 1080 desktop. The 30-unit gap between 652.5 and 622.5 is the
    /// window bar.
    /// </summary>
    public const float softwareSiegeY = 400f;

    /// <summary>
    /// Shown in the resolution dropdown in this order, so index 0 is "3840 x 2160" and index 2 is
    /// "1920 x 1080". Every entry has a 16:9 ratio.
    /// </summary>
    private static readonly string[] resolutionOptions =
    {
        "3840 x 2160", "2560 x 1440", "1920 x 1080", "1600 x 900", "1366 x 768", "1280 x 720", "1152 x 648", "1024 x 576"
    };

    private static TowerDefenseWindow BuildSoftwareSiegeWindow(Transform desktop, GameData data)
    {
        TowerDefenseWindow window = SceneUi.MakeWindow<TowerDefenseWindow>("SoftwareSiegeApplication", "Software Siege", desktop,
            softwareSiegeX, softwareSiegeY, 1160f, 652.5f);
        // The tips are keyed by the window's object name, so the key must match the name passed to
        // MakeWindow.
        window.windowTips = data.windowTips["SoftwareSiegeApplication"];

        // The game view port's parent's parent is the window, and the desktop is above it
        window.gameView = SceneUi.MakeUI("GameView", window.transform, 0f, 0f, 1160f, 622.5f);
        SceneUi.MakeUI("GameViewPort", window.gameView.transform, 0f, 0f, 1160f, 622.5f).AddComponent<GameViewPort>();

        // Made after the game view with the same rectangle, so it draws over the game view while
        // it is active.
        window.waitPanel = SceneUi.MakeUI("WaitPanel", window.transform, 0f, 0f, 1160f, 622.5f);
        SceneUi.MakeText("WaitText", window.waitPanel.transform, "Waiting for the Byte Coin Miner to start mining...", 380f, 290f, 400f, 40f);
        return window;
    }

    private static StoreWindow BuildStoreWindow(Transform desktop, GameData data)
    {
        // The window is placed at x 1010, so its right edge ends at about 1903.3.
        float width = 893.3333f;
        float height = 528.3333f;
        StoreWindow window = SceneUi.MakeWindow<StoreWindow>("DarkTowerMarketApplication", "Dark Tower Market", desktop, 1010f, 60f, width, height);
        window.windowTips = data.windowTips["DarkTowerMarketApplication"];

        string[] pageButtons = { "AllButton", "SingleTargetButton", "AoeButton", "ElementalButton", "SupportButton" };
        string[] pageLabels = { "All", "Single Target", "AOE", "Elemental", "Support" };
        for (int i = 0; i < pageButtons.Length; i++)
        {
            // Page buttons step 130 across, at x 10, 140, 270, 400 and 530. They sit 70 below the
            // top of the window's height, above the scroll view, which ends at height - 80 =
            // 448.3.
            SceneUi.MakeButton(pageButtons[i], window.transform, pageLabels[i], 10f + i * 130f, height - 70f, 120f, 30f);
        }

        GameObject scrollView = SceneUi.MakeUI("ScrollView", window.transform, 10f, 10f, width - 20f, height - 90f);
        window.scrollRect = scrollView.AddComponent<CustomScrollRect>();
        // The content is 843.3 wide, ending before the scroll bar at x 848.3. That bar is 25 wide
        // and ends at 873.3, the right edge of the scroll view.
        GameObject content = SceneUi.MakeUI("Content", scrollView.transform, 0f, 0f, width - 50f, 5500f);
        window.scrollRectTrans = content.GetComponent<RectTransform>();
        window.scrollBar = SceneUi.MakeUI("Scrollbar", scrollView.transform, width - 45f, 0f, 25f, height - 90f).AddComponent<Scrollbar>();

        // The All page lists every tower and prefixes its button names with "All", so they differ
        // from the same towers' buttons on the category pages, which get no prefix.
        window.allPage = BuildStorePage("AllPage", "All", content.transform, data.towers, data);
        window.singlePage = BuildStorePage("SingleTargetPage", "", content.transform, data.storePages["SingleTargetPage"], data);
        window.aoePage = BuildStorePage("AoePage", "", content.transform, data.storePages["AoePage"], data);
        window.elementalPage = BuildStorePage("ElementalPage", "", content.transform, data.storePages["ElementalPage"], data);
        window.supportPage = BuildStorePage("SupportPage", "", content.transform, data.storePages["SupportPage"], data);
        return window;
    }

    // A store page: one button per tower, named after the tower without spaces (and the prefix)
    private static GameObject BuildStorePage(string pageName, string buttonPrefix, Transform content, List<TowerStatsSO> towers, GameData data)
    {
        GameObject page = SceneUi.MakeUI(pageName, content, 0f, 0f, 840f, 5500f);
        for (int i = 0; i < towers.Count; i++)
        {
            TowerStatsSO tower = towers[i];
            GameObject buttonObject = SceneUi.MakeUI(buttonPrefix + tower.towerName.Replace(" ", ""), page.transform, 0f, 5380f - i * 130f, 840f, 120f);
            buttonObject.AddComponent<Image>().sprite = data.GetSprite("StoreButton");
            SceneUi.MakeImage("TowerImage", buttonObject.transform, null, 10f, 10f, 100f, 100f);

            StoreTowerButton storeButton = buttonObject.AddComponent<StoreTowerButton>();
            storeButton.storedTower = tower;
            // The three texts are made empty here, and the store button gets references to them.
            storeButton.nameText = SceneUi.MakeText("NameText", buttonObject.transform, "", 120f, 80f, 500f, 30f);
            storeButton.descriptionText = SceneUi.MakeText("DescriptionText", buttonObject.transform, "", 120f, 10f, 560f, 60f);
            storeButton.priceText = SceneUi.MakeText("PriceText", buttonObject.transform, "", 700f, 80f, 120f, 30f);
        }
        return page;
    }

    private static MinerWindow BuildMinerWindow(Transform desktop, GameData data)
    {
        float width = 592.5f;
        float height = 348.75f;
        // Both panels take the window's height minus SceneUi's bar height, so they cover the area
        // under the bar.
        float panelHeight = height - SceneUi.windowBarHeight;
        // At x 1320 and y 700, the window reaches 1912.5 across and 1048.75 up.
        MinerWindow window = SceneUi.MakeWindow<MinerWindow>("ByteCoinMinerApplication", "Byte Coin Miner", desktop, 1320f, 700f, width, height);
        window.windowTips = data.windowTips["ByteCoinMinerApplication"];
        window.mapOne = data.GetSprite("MapOne");
        window.mapTwo = data.GetSprite("MapTwo");

        // Choosing the map and the difficulty
        window.miningSettings = SceneUi.MakeUI("MiningSettings", window.transform, 0f, 0f, width, panelHeight);
        Transform settings = window.miningSettings.transform;
        window.tempText = SceneUi.MakeText("TempText", settings, "Select Algorithm: ", 10f, 280f, 300f, 30f);
        SceneUi.MakeButton("TraverseLeft", settings, "<", 10f, 150f, 30f, 30f);
        window.mapImage = SceneUi.MakeImage("MapImage", settings, window.mapOne, 50f, 100f, 220f, 170f);
        SceneUi.MakeButton("TraverseRight", settings, ">", 280f, 150f, 30f, 30f);
        // Toggles in one group are exclusive; Easy starts on, so the group begins with one choice
        // made.
        ToggleGroup difficultyGroup = window.miningSettings.AddComponent<ToggleGroup>();
        SceneUi.MakeToggle("EasyToggle", settings, "Easy", true, 330f, 250f, 120f, 30f).group = difficultyGroup;
        SceneUi.MakeToggle("MediumToggle", settings, "Medium", false, 330f, 210f, 120f, 30f).group = difficultyGroup;
        SceneUi.MakeToggle("HardToggle", settings, "Hard", false, 330f, 170f, 120f, 30f).group = difficultyGroup;
        // The three difficulty texts share one rectangle at x 330, y 100, so they overlap as
        // built.
        SceneUi.MakeText("EasyText", settings, "Easy: 850 ByteCoins, integrity 200, from round 1.", 330f, 100f, 250f, 60f);
        SceneUi.MakeText("MediumText", settings, "Medium: 750 ByteCoins, integrity 150, from round 1.", 330f, 100f, 250f, 60f);
        SceneUi.MakeText("HardText", settings, "Hard: 650 ByteCoins, integrity 100, from round 3.", 330f, 100f, 250f, 60f);
        // Only the start button gets a listener in this builder. The arrow buttons here, and the
        // next-round button below, are created without one.
        SceneUi.MakeButton("StartButton", settings, "Start Mining", 400f, 20f, 170f, 40f).onClick.AddListener(window.StartGame);

        // The running game
        window.miningInformation = SceneUi.MakeUI("MiningInformation", window.transform, 0f, 0f, width, panelHeight);
        Transform information = window.miningInformation.transform;
        SceneUi.MakeText("PlayerCashText", information, "ByteCoins: 0", 20f, 260f, 300f, 30f);
        SceneUi.MakeText("PlayerHealthText", information, "Mining Integrity: 0", 20f, 220f, 300f, 30f);
        SceneUi.MakeText("RoundText", information, "Mining Round: 0 / 0", 20f, 180f, 300f, 30f);
        SceneUi.MakeButton("StartNextWaveButton", information, "Start Next Round", 20f, 20f, 200f, 40f);
        // A second exclusive group for game speed, with 1x on at first.
        ToggleGroup speedGroup = window.miningInformation.AddComponent<ToggleGroup>();
        SceneUi.MakeToggle("DefaultSpeed", information, "1x", true, 360f, 60f, 90f, 30f).group = speedGroup;
        SceneUi.MakeToggle("FastSpeed", information, "2x", false, 460f, 60f, 90f, 30f).group = speedGroup;
        return window;
    }

    private static SettingsWindow BuildSettingsWindow(Transform desktop, GameData data)
    {
        // 850 x 550 at x 535, y 265 centres the window: 535 + 850 + 535 = 1920 and 265 + 550 + 265
        // = 1080.
        SettingsWindow window = SceneUi.MakeWindow<SettingsWindow>("SettingsApplication", "Settings", desktop, 535f, 265f, 850f, 550f);
        window.windowTips = data.windowTips["SettingsApplication"];
        // SettingsManager sits on the window object itself, so its handlers are wired directly to
        // the controls below.
        SettingsManager settingsManager = window.gameObject.AddComponent<SettingsManager>();
        settingsManager.audioMixer = data.audioMixer;
        Transform body = window.transform;

        // The full screen toggle is the first toggle under the settings (SettingsManager takes the first one)
        SceneUi.MakeText("FullScreenText", body, "Full Screen", 40f, 460f, 250f, 30f);
        SceneUi.MakeToggle("FullScreenToggle", body, "", false, 300f, 460f, 30f, 30f).onValueChanged.AddListener(settingsManager.setFullScreen);
        SceneUi.MakeText("ResolutionText", body, "Resolution", 40f, 410f, 250f, 30f);
        // The dropdown passes the chosen index to setResolution; for example, index 2 is "1920 x
        // 1080" in resolutionOptions.
        SceneUi.MakeDropdown("ResolutionDropdown", body, resolutionOptions, 300f, 410f, 250f, 30f).onValueChanged.AddListener(settingsManager.setResolution);

        // The quality options are filled in by SettingsManager from QualitySettings.names
        SceneUi.MakeText("GraphicsQualityText", body, "Graphics Quality", 40f, 360f, 250f, 30f);
        // Starts with no options.
        SceneUi.MakeDropdown("GraphicsQualityDropdown", body, new string[0], 300f, 360f, 250f, 30f).onValueChanged.AddListener(settingsManager.SetQuality);

        SceneUi.MakeText("MasterVolumeText", body, "Master Volume", 40f, 300f, 250f, 30f);
        SceneUi.MakeSlider("MasterVolumeSlider", body, 300f, 300f, 400f, 30f).onValueChanged.AddListener(settingsManager.setVolume);
        SceneUi.MakeText("SFXVolumeText", body, "SFX Volume", 40f, 250f, 250f, 30f);
        SceneUi.MakeSlider("SFXVolumeSlider", body, 300f, 250f, 400f, 30f).onValueChanged.AddListener(settingsManager.setSFX);
        SceneUi.MakeText("MusicVolumeText", body, "Music Volume", 40f, 200f, 250f, 30f);
        SceneUi.MakeSlider("MusicVolumeSlider", body, 300f, 200f, 400f, 30f).onValueChanged.AddListener(settingsManager.setMusic);

        SceneUi.MakeText("TutorialMailText", body, "Tutorial Mail", 40f, 140f, 250f, 30f);
        // Unlike the full screen toggle, this one starts on.
        SceneUi.MakeToggle("TutorialMailToggle", body, "", true, 300f, 140f, 30f, 30f).onValueChanged.AddListener(settingsManager.SetReceiveTutorialMail);

        SceneUi.MakeButton("QuitButton", body, "Quit", 40f, 30f, 150f, 40f).onClick.AddListener(settingsManager.QuitGame);
        return window;
    }

    private static AnalysisWindow BuildAnalysisWindow(Transform desktop, GameData data)
    {
        // At x 1560 the 350-wide window ends at 1910. Its panels are 490 high, 30 less than the
        // window, leaving room for the bar.
        AnalysisWindow window = SceneUi.MakeWindow<AnalysisWindow>("TowerAnalysisApplication", "Tower Analysis", desktop, 1560f, 150f, 350f, 520f);
        window.windowTips = data.windowTips["TowerAnalysisApplication"];

        window.informationPanel = SceneUi.MakeUI("InformationPanel", window.transform, 0f, 0f, 350f, 490f);
        Transform information = window.informationPanel.transform;
        SceneUi.MakeText("TowerName", information, "Name: ", 20f, 440f, 310f, 30f);
        SceneUi.MakeImage("TowerImage", information, null, 100f, 280f, 150f, 150f);
        SceneUi.MakeText("VirusEliminatedText", information, "Threats Blocked: 0", 20f, 230f, 310f, 30f);
        SceneUi.MakeText("MoneyEarnedText", information, "ByteCoin Secured: 0", 20f, 190f, 310f, 30f);
        SceneUi.MakeText("ValueText", information, "Value: 0", 20f, 150f, 310f, 30f);
        SceneUi.MakeButton("SellButton", information, "Sell", 100f, 40f, 150f, 40f);

        // Built after the information panel on the same rectangle, so it covers that panel while
        // active.
        window.waitPanel = SceneUi.MakeUI("WaitPanel", window.transform, 0f, 0f, 350f, 490f);
        SceneUi.MakeText("WaitText", window.waitPanel.transform, "Select a tower in Software Siege to analyse it.", 20f, 230f, 310f, 60f);
        return window;
    }

    private static MailWindow BuildMailWindow(Transform desktop, GameData data)
    {
        // The mail window can't be dragged: its DragWindow sits on its bar, where MinimizeWindow looks for it
        MailWindow window = SceneUi.MakeWindow<MailWindow>("MailApplication", "Mail", desktop, 700f, 330f, 470f, 400f, true);
        // The introduction comes from the data; the texts below are created empty or with labels
        // only.
        window.introduction = data.introduction;
        window.mailSoundClip = data.GetClip("MailNotification");

        // The header texts are stacked 30 apart from y 330 down to 270, above a 190-high message
        // area.
        SceneUi.MakeText("ToText", window.transform, "To: ", 20f, 330f, 430f, 30f);
        SceneUi.MakeText("FromText", window.transform, "From: ", 20f, 300f, 430f, 30f);
        SceneUi.MakeText("SubjectText", window.transform, "Subject: ", 20f, 270f, 430f, 30f);
        SceneUi.MakeText("MessageText", window.transform, "", 20f, 70f, 430f, 190f);
        SceneUi.MakeButton("TraverseLeft", window.transform, "<", 20f, 20f, 40f, 30f);
        SceneUi.MakeButton("TraverseRight", window.transform, ">", 410f, 20f, 40f, 30f);
        return window;
    }

    private static WarningWindow BuildWarningWindow(Transform desktop)
    {
        // Centred on the desktop: 750 + 420 / 2 = 960 and 440 + 200 / 2 = 540. The victory and
        // popup windows below are centred the same way.
        WarningWindow window = SceneUi.MakeWindow<WarningWindow>("WarningWindow", "Warning", desktop, 750f, 440f, 420f, 200f);
        SceneUi.MakeText("WarningText", window.transform, "Closing the miner stops the current game. Proceed?", 20f, 90f, 380f, 60f);
        // Both buttons are created without listeners here.
        SceneUi.MakeButton("ProceedButton", window.transform, "Proceed", 40f, 20f, 150f, 40f);
        SceneUi.MakeButton("CancelButton", window.transform, "Cancel", 230f, 20f, 150f, 40f);
        return window;
    }

    private static VictoryWindow BuildVictoryWindow(Transform desktop)
    {
        // 760 + 400 / 2 = 960 and 415 + 250 / 2 = 540.
        VictoryWindow window = SceneUi.MakeWindow<VictoryWindow>("VictoryWindow", "Mining Complete", desktop, 760f, 415f, 400f, 250f);
        SceneUi.MakeText("VictoryText", window.transform, "Every round mined. ByteCoins secured:", 20f, 140f, 360f, 40f);
        // The score text starts at "0" and is kept as a field on the window.
        window.scoreText = SceneUi.MakeText("ScoreText", window.transform, "0", 20f, 80f, 360f, 40f);
        return window;
    }

    // The template of the error popups (inactive): the popup's title is its bar's title
    private static PopupWindow BuildPopupWindowTemplate(Transform desktop)
    {
        PopupWindow window = SceneUi.MakeWindow<PopupWindow>("PopupWindowTemplate", "", desktop, 780f, 450f, 360f, 180f);
        // Transform.Find returns null when no child has that name, so this line depends on
        // MakeWindow naming the bar "WindowBar" and its text "Title"; otherwise GetComponent
        // throws.
        window.titleText = window.transform.Find("WindowBar").Find("Title").GetComponent<TextMeshProUGUI>();
        window.messageText = SceneUi.MakeText("MessageText", window.transform, "", 20f, 20f, 320f, 110f);
        // Deactivated only after its fields are set, so the template keeps its references while
        // hidden.
        window.gameObject.SetActive(false);
        return window;
    }
}
