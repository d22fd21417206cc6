/*
 * A store window with five category pages, only one of them shown at a time. Awake sets the size
 * limits and finds the category buttons by child name. Start opens the all page first and then
 * wires each button to its page method. Each page method detaches the scrollbar, swaps which page
 * is active, sets the content height for that page and reattaches the scrollbar at the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreWindow : Window
{
    public GameObject allPage;
    public GameObject singlePage;
    public GameObject aoePage;
    public GameObject elementalPage;
    public GameObject supportPage;

    public RectTransform scrollRectTrans;
    public CustomScrollRect scrollRect;
    public Scrollbar scrollBar;

    public Button allPageButton;
    public Button singlePageButton;
    public Button aoePageButton;
    public Button elementalPageButton;
    public Button supportPageButton;

    protected override void Start()
    {
        base.Start();

        openAllPage();

        allPageButton.onClick.AddListener(openAllPage);
        singlePageButton.onClick.AddListener(openSinglePage);
        aoePageButton.onClick.AddListener(openAoePage);
        elementalPageButton.onClick.AddListener(openElementalPage);
        supportPageButton.onClick.AddListener(openSupportPage);
    }

    protected override void Awake()
    {
        base.Awake();

        minHeight = 640;
        minWidth = 1000;
        maxHeight = Screen.currentResolution.height - Screen.currentResolution.height/8;
        maxWidth = Screen.currentResolution.width - Screen.currentResolution.width/8;
        canChangeSize = true;

        // The start size is a third of minimum plus maximum; for example, 1920x1080 gives a
        // maximum of 1680x945 and a start size of about 893x528.
        windowDimensions = new Vector2((maxWidth + minWidth)/3, (maxHeight + minHeight) / 3);

        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);

        // Buttons are matched by exact GameObject name, and only active children are searched; an
        // unmatched name keeps whatever the inspector assigned.
        foreach (Button component in GetComponentsInChildren<Button>())
        {
            if (component.gameObject.name.Equals("AllButton"))
            {
                allPageButton = component;
            }
            else if (component.gameObject.name.Equals("SingleTargetButton"))
            {
                singlePageButton = component;
            }
            else if (component.gameObject.name.Equals("AoeButton"))
            {
                aoePageButton = component;
            }
            else if (component.gameObject.name.Equals("ElementalButton"))
            {
                elementalPageButton = component;
            }
            else if (component.gameObject.name.Equals("SupportButton"))
            {
                supportPageButton = component;
            }
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // The string names the task bar entry to remove.
        desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Dark Tower Market");
        this.gameObject.SetActive(false);
    }

    public override void MinimizeWindow()
    {
        base.MinimizeWindow();
    }

    private void openAllPage()
    {
        // The scrollbar is unhooked while the pages and content height change, then rehooked and
        // set to 1, which is the top for a default bottom-to-top scrollbar.
        scrollRect.verticalScrollbar = null;
        allPage.SetActive(true);
        singlePage.SetActive(false);
        aoePage.SetActive(false);
        elementalPage.SetActive(false);
        supportPage.SetActive(false);
        // 5500 is the content height for the all page, while the other pages use 2000, 1000, 1250
        // and 2000. Content added to a page needs its height raised in that page's method.
        scrollRectTrans.sizeDelta = new Vector2(scrollRectTrans.sizeDelta.x, 5500);
        scrollRect.verticalScrollbar = scrollBar;
        scrollRect.verticalScrollbar.value = 1;
    }

    private void openSinglePage()
    {
        scrollRect.verticalScrollbar = null;
        allPage.SetActive(false);
        singlePage.SetActive(true);
        aoePage.SetActive(false);
        elementalPage.SetActive(false);
        supportPage.SetActive(false);
        scrollRectTrans.sizeDelta = new Vector2(scrollRectTrans.sizeDelta.x, 2000);
        scrollRect.verticalScrollbar = scrollBar;
        scrollRect.verticalScrollbar.value = 1;
    }

    private void openAoePage()
    {
        scrollRect.verticalScrollbar = null;
        allPage.SetActive(false);
        singlePage.SetActive(false);
        aoePage.SetActive(true);
        elementalPage.SetActive(false);
        supportPage.SetActive(false);
        scrollRectTrans.sizeDelta = new Vector2(scrollRectTrans.sizeDelta.x, 1000);
        scrollRect.verticalScrollbar = scrollBar;
        scrollRect.verticalScrollbar.value = 1;
    }

    private void openElementalPage()
    {
        scrollRect.verticalScrollbar = null;
        allPage.SetActive(false);
        singlePage.SetActive(false);
        aoePage.SetActive(false);
        elementalPage.SetActive(true);
        supportPage.SetActive(false);
        scrollRectTrans.sizeDelta = new Vector2(scrollRectTrans.sizeDelta.x, 1250);
        scrollRect.verticalScrollbar = scrollBar;
        scrollRect.verticalScrollbar.value = 1;
    }

    private void openSupportPage()
    {
        scrollRect.verticalScrollbar = null;
        allPage.SetActive(false);
        singlePage.SetActive(false);
        aoePage.SetActive(false);
        elementalPage.SetActive(false);
        supportPage.SetActive(true);
        scrollRectTrans.sizeDelta = new Vector2(scrollRectTrans.sizeDelta.x, 2000);
        scrollRect.verticalScrollbar = scrollBar;
        scrollRect.verticalScrollbar.value = 1;
    }
}
