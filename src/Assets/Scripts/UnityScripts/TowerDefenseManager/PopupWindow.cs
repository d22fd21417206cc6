/*
 * Shows a short-lived message box whose title and body are set after it is instantiated; closing
 * it destroys the instance instead of hiding it.
 */
using TMPro;
using UnityEngine;

public class PopupWindow : Window
{
    public TextMeshProUGUI messageText;
    public TextMeshProUGUI titleText;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Destroy(this.gameObject);
    }

    public void SetMessage(string message)
    {
        messageText.text = message;
    }

    public void SetTitle(string title)
    {
        titleText.text = title;
    }
}
