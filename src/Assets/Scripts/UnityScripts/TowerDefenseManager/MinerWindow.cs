/*
 * Drives the miner game window through two panels: a level select panel where the player picks a
 * map and difficulty, and a play panel that shows cash, health and round. Awake sizes the window,
 * finds its buttons, toggles and description texts by child name and wires their handlers. Start
 * subscribes to the tower defense manager, so the next-wave button is disabled while a wave runs
 * and the window returns to level select when a game ends. StartGame switches panels, rebinds the
 * stat labels and listeners, then starts a game with the chosen map index and difficulty.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MinerWindow : Window
{
    public GameObject popupTemplate;
    public GameObject miningSettings;
    public GameObject miningInformation;
    public Sprite mapOne;
    public Sprite mapTwo;
    public Image mapImage;
    public GameObject warningWindow;
    public GameObject victoryWindow;

    public TextMeshProUGUI cashText;
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI roundText;

    public TextMeshProUGUI easyText;
    public TextMeshProUGUI mediumText;
    public TextMeshProUGUI hardText;

    public Button startGameButton;
    public Button traverseLeftButton;
    public Button traverseRightButton;
    public Button nextWaveButton;

    public Toggle easyToggle;
    public Toggle mediumToggle;
    public Toggle hardToggle;
    public Toggle defaultSpeedToggle;
    public Toggle fastSpeedToggle;

    public TextMeshProUGUI tempText;

    public GameObject easyDescription;
    public GameObject mediumDescription;
    public GameObject hardDescription;

    /// <summary>
    /// Index into TowerDefenseManager.GameDifficulty, cast in StartGame: the toggle handlers set 0
    /// for easy, 1 for medium and 2 for hard.
    /// </summary>
    private int difficultySetting = 0; // Default to easy
    /// <summary>
    /// Current map, kept between 0 and GetMapCount()-1 by the traverse methods and reset to 0 by
    /// SetLevelSelectWindow.
    /// </summary>
    private int mapIndex = 0;

    protected override void Start()
    {
        base.Start();

        // Returning to level select when a game ends also resets the map to the first one.
        desktopManager.towerDefenseManager.OnGameEnded.AddListener(SetLevelSelectWindow);
        desktopManager.towerDefenseManager.OnWaveStarted.AddListener(delegate
        {
            nextWaveButton.interactable = false;
        });

        desktopManager.towerDefenseManager.OnWaveEnded.AddListener(delegate
        {
            nextWaveButton.interactable = true;
        });
    }

    protected override void Awake()
    {
        base.Awake();

        minHeight = 450;
        minWidth = 690;
        // The maximum is seven eighths of the screen and the start size is a quarter of minimum
        // plus maximum. For example, 1920x1080 gives a maximum of 1680x945 and a start size of
        // about 592x348.
        maxHeight = Screen.currentResolution.height - Screen.currentResolution.height / 8;
        maxWidth = Screen.currentResolution.width - Screen.currentResolution.width / 8;
        canChangeSize = true;
        windowDimensions = new Vector2((maxWidth + minWidth) / 4, (maxHeight + minHeight) / 4);

        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);

        // Lookups use the exact GameObject name and reach only active children. An unmatched name
        // keeps the inspector value, and the AddListener calls below throw if that value is null.
        foreach (Button component in GetComponentsInChildren<Button>())
        {
            Debug.Log(component.gameObject.name);
            if (component.gameObject.name.Equals("StartButton"))
            {
                startGameButton = component;
            }
            else if (component.gameObject.name.Equals("TraverseRight"))
            {
                traverseRightButton = component;
            }
            else if (component.gameObject.name.Equals("TraverseLeft"))
            {
                traverseLeftButton = component;
            }
            else if (component.gameObject.name.Equals("StartNextWaveButton"))
            {
                nextWaveButton = component;
            }
        }

        foreach (Toggle component in GetComponentsInChildren<Toggle>())
        {
            if (component.gameObject.name.Equals("EasyToggle"))
            {
                easyToggle = component;
            }
            else if (component.gameObject.name.Equals("MediumToggle"))
            {
                mediumToggle = component;
            }
            else if (component.gameObject.name.Equals("HardToggle"))
            {
                hardToggle = component;
            }
            else if (component.gameObject.name.Equals("DefaultSpeed"))
            {
                defaultSpeedToggle = component;
            }
            else if (component.gameObject.name.Equals("FastSpeed"))
            {
                fastSpeedToggle = component;
            }
        }

        foreach (TextMeshProUGUI component in GetComponentsInChildren<TextMeshProUGUI>())
        {
            if (component.gameObject.name.Equals("EasyText"))
            {
                easyDescription = component.gameObject;
            }
            else if (component.gameObject.name.Equals("MediumText"))
            {
                mediumDescription = component.gameObject;
            }
            else if (component.gameObject.name.Equals("HardText"))
            {
                hardDescription = component.gameObject;
            }
        }

        defaultSpeedToggle.onValueChanged.AddListener(SetNormalSpeed);
        fastSpeedToggle.onValueChanged.AddListener(SetFastSpeed);

        nextWaveButton.onClick.AddListener(StartWave);
        // Only the easy description starts visible, matching the default difficultySetting of 0.
        mediumDescription.SetActive(false);
        hardDescription.SetActive(false);

        easyToggle.onValueChanged.AddListener(SetDifficultyEasy);
        mediumToggle.onValueChanged.AddListener(SetDifficultyMedium);
        hardToggle.onValueChanged.AddListener(SetDifficultyHard);

        // Each difficulty toggle has two listeners: one stores the setting and one shows its
        // description.
        easyToggle.onValueChanged.AddListener(SetEasyTextVisible);
        mediumToggle.onValueChanged.AddListener(SetMediumTextVisible);
        hardToggle.onValueChanged.AddListener(SetHardTextVisible);

        traverseLeftButton.onClick.AddListener(TraverseLevelsLeft);
        traverseRightButton.onClick.AddListener(TraverseLevelsRight);

        warningWindow.GetComponent<WarningWindow>().minerWindow = GetComponent<MinerWindow>();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void CloseWindow()
    {
        // The next-wave button is re-enabled on every close attempt, even when the warning is
        // shown instead.
        nextWaveButton.interactable = true;
        // While a game is running, the window stays open and the warning window is shown;
        // otherwise the window removes its task bar entry and deactivates.
        if (desktopManager.towerDefenseManager.IsGameInProgress())
        {
            warningWindow.SetActive(true);
        }
        else
        {
            base.CloseWindow();
            desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Byte Coin Miner");
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Runs whenever the object is activated, so reopening the window always starts at level
        // select with the first map.
        SetLevelSelectWindow();
    }

    private void SetMinerWindow()
    {
        // Sends the second entry of windowTips as mail, so that list needs at least two entries.
        desktopManager.mailApplicationWindow.GetComponent<MailWindow>().AddMail(
            window.GetComponent<Window>().windowTips[1]);
        miningInformation.gameObject.SetActive(true);
        miningSettings.gameObject.SetActive(false);
    }

    private void SetLevelSelectWindow()
    {
        miningSettings.gameObject.SetActive(true);
        miningInformation.gameObject.SetActive(false);
        mapImage.sprite = mapOne;
        mapIndex = 0;
    }

    public override void MinimizeWindow()
    {
        base.MinimizeWindow();
    }

    private void StartWave()
    {
        desktopManager.towerDefenseManager.StartWave();
    }

    private void SetNormalSpeed(bool isClicked)
    {
        Time.timeScale = 1.0f;
    }

    private void SetFastSpeed(bool isClicked)
    {
        Time.timeScale = 2.0f;
    }

    private void SetDifficultyEasy(bool isClicked)
    {
        difficultySetting = 0;
    }

    private void SetDifficultyMedium(bool isClicked)
    {
        difficultySetting = 1;
    }

    private void SetDifficultyHard(bool isClicked)
    {
        difficultySetting = 2;
    }

    private void TraverseLevelsRight()
    {
        mapIndex++;
        int mapCount = desktopManager.towerDefenseManager.GetMapCount();
        // Wraps the index in both directions; the extra + mapCount handles C#'s negative
        // remainder. With 2 maps, going right from 1 gives 2, which wraps to 0. Going left from 0
        // gives -1; -1 % 2 is -1, and adding 2 gives 1. A map count of 0 throws
        // DivideByZeroException.
        mapIndex = ((mapIndex % mapCount) + mapCount) % mapCount;
        // Only indexes 0 and 1 have sprites; any higher index leaves the previous image shown.
        if (mapIndex == 0)
        {
            mapImage.sprite = mapOne;
        }
        else if (mapIndex == 1)
        {
            mapImage.sprite = mapTwo;
        }
        tempText.text = "Select Algorithm: ";
    }

    private void TraverseLevelsLeft()
    {
        mapIndex--;
        int mapCount = desktopManager.towerDefenseManager.GetMapCount();
        mapIndex = ((mapIndex % mapCount) + mapCount) % mapCount;

        if (mapIndex == 0)
        {
            mapImage.sprite = mapOne;
        }
        else if (mapIndex == 1)
        {
            mapImage.sprite = mapTwo;
        }
        tempText.text = "Select Algorithm: ";
    }

    public void StartGame()
    {
        // A game can start only while the tower application window is active; otherwise a popup
        // asks the player to open it.
        if (desktopManager.towerApplicationWindow.activeInHierarchy)
        {
            // Panels switch first because GetComponentsInChildren below skips inactive objects, so
            // the stat labels are found only once the information panel is active.
            SetMinerWindow();
            TextMeshProUGUI[] textComponents = GetComponentsInChildren<TextMeshProUGUI>();
            Debug.Log("TLE: " + (textComponents != null));
            Debug.Log("TLL: " + textComponents.Length);
            foreach (TextMeshProUGUI component in textComponents)
            {
                if (component.gameObject.name.Equals("PlayerCashText"))
                {
                    cashText = component;
                }
                else if (component.gameObject.name.Equals("PlayerHealthText"))
                {
                    healthText = component;
                }
                else if (component.gameObject.name.Equals("RoundText"))
                {
                    roundText = component;
                }
            }

            // Removing before adding keeps each handler registered once, even when StartGame runs
            // for several games in a row.
            desktopManager.towerDefenseManager.OnPlayerCashChanged.RemoveListener(SetCashDisplay);
            desktopManager.towerDefenseManager.OnPlayerHealthChanged.RemoveListener(SetHealthDisplay);
            desktopManager.towerDefenseManager.OnWaveStarted.RemoveListener(SetRoundDisplay);
            desktopManager.towerDefenseManager.OnPlayerHealthDamaged.RemoveListener(CreatePopup);
            desktopManager.towerDefenseManager.OnPlayerCashChanged.AddListener(SetCashDisplay);
            desktopManager.towerDefenseManager.OnPlayerHealthChanged.AddListener(SetHealthDisplay);
            desktopManager.towerDefenseManager.OnWaveStarted.AddListener(SetRoundDisplay);

            // difficultySetting is cast by value, so 0, 1 or 2 selects the enum member with that
            // underlying value.
            desktopManager.towerDefenseManager.StartTowerDefense(mapIndex, (TowerDefenseManager.GameDifficulty)difficultySetting);

            // The labels are filled directly, so they show the new game's values before any change
            // event fires.
            SetCashDisplay();
            SetHealthDisplay();
            SetRoundDisplay();
            // The damage listener is added only after the game has started, so no damage event
            // raised inside StartTowerDefense creates a popup.
            desktopManager.towerDefenseManager.OnPlayerHealthDamaged.AddListener(CreatePopup);
        }
        else
        {
            WarnIfSiegeNotOpen();
        }
    }

    public void SetCashDisplay()
    {
        // The n0 format adds group separators and drops decimals; for example, 12345 shows as
        // 12,345 in an English culture.
        cashText.text = "ByteCoins: " + string.Format("{0:n0}", desktopManager.towerDefenseManager.playerCash);
    }

    public void SetHealthDisplay()
    {
        healthText.text = "Mining Integrity: " + desktopManager.towerDefenseManager.playerHealth.ToString();
    }

    private void SetRoundDisplay()
    {
        // Shows the current and total wave, for example "Mining Round: 3 / 10".
        roundText.text = "Mining Round: " + desktopManager.towerDefenseManager.GetCurrentWave()
            + " / " + desktopManager.towerDefenseManager.GetTotalWaves();
    }

    /// <summary>
    /// Each of these three handlers leaves exactly one description active, whichever way the toggle
    /// changed.
    /// </summary>
    public void SetEasyTextVisible(bool isChecked)
    {
        easyDescription.SetActive(true);
        mediumDescription.SetActive(false);
        hardDescription.SetActive(false);
    }

    public void SetMediumTextVisible(bool isChecked)
    {
        easyDescription.SetActive(false);
        mediumDescription.SetActive(true);
        hardDescription.SetActive(false);
    }

    public void SetHardTextVisible(bool isChecked)
    {
        easyDescription.SetActive(false);
        mediumDescription.SetActive(false);
        hardDescription.SetActive(true);
    }

    private void WarnIfSiegeNotOpen()
    {
        // This local variable shadows the warningWindow field; the popup is a new instance
        // parented to the desktop, not the serialized warning window.
        RectTransform warningWindow
            = Instantiate(popupTemplate, desktopManager.gameObject.transform)
            .GetComponent<RectTransform>();

        // The popup is placed at this window's position, and PopupWindow destroys the instance
        // when it is closed.
        warningWindow.transform.position = windowPosition;
        warningWindow.GetComponent<PopupWindow>().SetMessage("Please open the software siege application before trying to start mining.");
        warningWindow.GetComponent<PopupWindow>().SetTitle("Before you Start");
        warningWindow.gameObject.SetActive(true);
        warningWindow.gameObject.GetComponent<PopupWindow>().BringWindowToFront();
    }

    private void CreatePopup()
    {
        // The int overload of Random.Range excludes the maximum, so each offset is a whole number
        // from -200 to 199, scattering repeated damage popups around the window.
        float randX = UnityEngine.Random.Range(-200, 200);
        float randY = UnityEngine.Random.Range(-200, 200);

        RectTransform warningWindow
            = Instantiate(popupTemplate, desktopManager.gameObject.transform)
            .GetComponent<RectTransform>();

        warningWindow.transform.position = new Vector3(windowPosition.x + randX, windowPosition.y + randY, 0);

        warningWindow.GetComponent<PopupWindow>().SetMessage("Miner Integrity Compromised");
        warningWindow.GetComponent<PopupWindow>().SetTitle("Fatal Error X796074124fsa");
        warningWindow.gameObject.SetActive(true);
        warningWindow.gameObject.GetComponent<PopupWindow>().BringWindowToFront();
    }
}
