/*
 * A fixed-size settings window: Awake sets the minimum and maximum to 850 by 550 and applies that
 * size, and closing removes its task bar entry and hides the object rather than destroying it.
 */
using UnityEngine;

public class SettingsWindow : Window
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();

        this.minHeight = 550;
        this.minWidth = 850;
        // Equal minimum and maximum pin the size, so resizing has no range even with canChangeSize
        // set.
        this.maxHeight = this.minHeight;
        this.maxWidth = this.minWidth;
        this.canChangeSize = true;

        this.windowDimensions = new Vector2(this.minWidth, this.minHeight);

        this.window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        this.window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        desktopManager.taskBar.GetComponent<TaskBar>().RemoveTask("Settings");
        this.gameObject.SetActive(false);
    }

    public override void MinimizeWindow()
    {
        base.MinimizeWindow();
    }
}
