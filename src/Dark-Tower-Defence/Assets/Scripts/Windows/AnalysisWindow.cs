/*
 * Window that shows stats for the tower selected on the tower-defense side and lets the player
 * sell it. Awake fixes its size at 350 by 520 and finds its text, image and button children by
 * GameObject name. Start hooks it to the manager's select, deselect and remove events, which turn
 * a waiting panel on and off and refresh the stats. Closing removes the "Tower Analysis" task-bar
 * entry, the same title ApplicationIcon registers for this window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AnalysisWindow : Window
{
    public TextMeshProUGUI eliminatedText;
    public TextMeshProUGUI moneyEarnedText;
    public TextMeshProUGUI towerName;
    public TextMeshProUGUI valueText;
    public Image towerImage;
    public Button sellButton;

    /*Purpose: Subscribe to tower selection actions
      Parameters:            Description:
      1.N/A                   N/A
      Return:N/A
    */
    protected override void Start()
    {
        base.Start();
        // On each selection this runs before DisplayStats, which is added last. Start runs once
        // per component, and closing only deactivates the object, so reopening the window does not
        // subscribe again.
        desktopManager.towerDefenseManager.OnTowerSelected.AddListener(SetAnalysisWindowActive);

        desktopManager.towerDefenseManager.OnTowerRemoved.AddListener(SetAnalysisWindowWaiting);
        desktopManager.towerDefenseManager.OnTowerDeselected.AddListener(SetAnalysisWindowWaiting);

        // The initial state comes from whatever is already selected, since events raised before
        // this Start were not heard.
        if(desktopManager.towerDefenseManager.GetSelectedTower() != null)
        {
            SetAnalysisWindowActive();
            DisplayStats();
        }else
        {
            SetAnalysisWindowWaiting();
        }

        desktopManager.towerDefenseManager.OnTowerSelected.AddListener(DisplayStats);
    }

    /*Purpose: Award references of window components to internal variables
      Parameters:            Description:
      1.N/A                   N/A
      Return:N/A
    */
    protected override void Awake()
    {

        base.Awake();

        // Equal minimum and maximum sizes, with canChangeSize false, lock the window at 350 by
        // 520.
        minHeight = 520;
        minWidth = 350;
        maxHeight = 520;
        maxWidth = 350;
        canChangeSize = false;
        windowDimensions = new Vector2(minWidth, minHeight);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);

        
        // GetComponentsInChildren skips inactive children by default, so each named child must be
        // active at Awake. If a name repeats, the last match wins.
        TextMeshProUGUI[] texts = GetComponentsInChildren<TextMeshProUGUI>();


        for(int i = 0; i < texts.Length; i++)
        {
            if(texts[i].gameObject.name.Equals("TowerName"))
            {
                towerName = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("VirusEliminatedText"))
            {
                eliminatedText = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("MoneyEarnedText"))
            {
                moneyEarnedText = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("ValueText"))
            {
                valueText = texts[i];
            }
        }

        Image[] images = GetComponentsInChildren<Image>();
        for(int i = 0; i < images.Length; i++)
        {
            if (images[i].gameObject.name.Equals("TowerImage"))
            {
                towerImage = images[i];
            }
        }

        Button[] buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].gameObject.name.Equals("SellButton"))
            {
                sellButton = buttons[i];
            }
        }

        // A child button named SellButton must exist, since the listener is added without a null
        // check.
        sellButton.onClick.AddListener(SellTower);
    }

    /*Purpose: Give Updates
      Parameters:            Description:
      1.N/A                   N/A
      Return:N/A
    */
    protected override void Update()
    {
        base.Update();
    }

    /*Purpose: Closes window and removes the button from the taskbar
      Parameters:            Description:
      1.N/A                   N/A
      Return:N/A
    */
    public override void CloseWindow()
    {
        base.CloseWindow();
        // The title matches the one ApplicationIcon passes to AddTask for the analysis window.
        desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Tower Analysis");
        gameObject.SetActive(false);
    }

    /*Purpose: Minimizes the window
      Parameters:            Description:
      1.N/A                   N/A
      Return:N/A
    */
    public override void MinimizeWindow()
    {
        base.MinimizeWindow();
    }

    private void SellTower()
    {
        Debug.Log("ST");
        Tower selectedTower = desktopManager.towerDefenseManager.GetSelectedTower();

        if (selectedTower != null)
        {
            desktopManager.towerDefenseManager.SellTower(selectedTower);
        }
    }

    private void DisplayStats()
    {
        // In this class the text is refreshed only in Start and on OnTowerSelected, so the counts
        // shown are those from the moment of selection.
        Tower selectedTower = desktopManager.towerDefenseManager.GetSelectedTower();

        if(selectedTower != null)
        {
            towerName.text = "Name: " + selectedTower.GetTowerData().GetCurrentTowerStats().towerName;
            towerImage.sprite = selectedTower.GetTowerData().GetCurrentTowerStats().towerSprite;
            towerImage.color = selectedTower.GetTowerData().GetCurrentTowerStats().towerColor;
            eliminatedText.text = "Threats Blocked: " + selectedTower.GetNumEnemiesDefeated();
            moneyEarnedText.text = "ByteCoin Secured: " + selectedTower.GetAmountCashGenerated();
            // Shows three quarters of the purchase cost. A tower costing 200 displays "Value:
            // 150", and one costing 250 displays "Value: 187.5".
            valueText.text = "Value: " + (selectedTower.GetTowerData().GetCurrentTowerStats().towerCost * 0.75f);
        }
    }

    public void SetAnalysisWindowActive()
    {
        waitPanel.SetActive(false);
    }

    public void SetAnalysisWindowWaiting()
    {
        waitPanel.SetActive(true);
    }

    public GameObject informationPanel;
    public GameObject waitPanel;
}
