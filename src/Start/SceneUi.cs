using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Small builders for the desktop's UI objects: each makes a named child with a RectTransform under a parent,
// placed by its lower-left corner (x, y) within the parent and sized (width, height)
public static class SceneUi
{
    public const float windowBarHeight = 30f;

    public static GameObject MakeUI(string objectName, Transform parent, float x, float y, float width, float height)
    {
        GameObject uiObject = new GameObject(objectName, typeof(RectTransform));
        if (parent != null)
        {
            uiObject.transform.SetParent(parent, false);
        }

        RectTransform rectTransform = uiObject.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(x, y);
        rectTransform.sizeDelta = new Vector2(width, height);
        return uiObject;
    }

    public static TextMeshProUGUI MakeText(string objectName, Transform parent, string text, float x, float y, float width, float height)
    {
        TextMeshProUGUI textComponent = MakeUI(objectName, parent, x, y, width, height).AddComponent<TextMeshProUGUI>();
        textComponent.text = text;
        return textComponent;
    }

    public static Image MakeImage(string objectName, Transform parent, Sprite sprite, float x, float y, float width, float height)
    {
        Image image = MakeUI(objectName, parent, x, y, width, height).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    // A button with a "Label" text child
    public static Button MakeButton(string objectName, Transform parent, string label, float x, float y, float width, float height)
    {
        GameObject buttonObject = MakeUI(objectName, parent, x, y, width, height);
        Button button = buttonObject.AddComponent<Button>();
        MakeText("Label", buttonObject.transform, label, 0f, 0f, width, height);
        return button;
    }

    // A toggle with a "Label" text child, on or off before any listener is added
    public static Toggle MakeToggle(string objectName, Transform parent, string label, bool isOn, float x, float y, float width, float height)
    {
        GameObject toggleObject = MakeUI(objectName, parent, x, y, width, height);
        Toggle toggle = toggleObject.AddComponent<Toggle>();
        toggle.isOn = isOn;
        MakeText("Label", toggleObject.transform, label, height, 0f, width - height, height);
        return toggle;
    }

    // A slider at full value before any listener is added
    public static Slider MakeSlider(string objectName, Transform parent, float x, float y, float width, float height)
    {
        Slider slider = MakeUI(objectName, parent, x, y, width, height).AddComponent<Slider>();
        slider.value = 1f;
        return slider;
    }

    public static TMP_Dropdown MakeDropdown(string objectName, Transform parent, string[] options, float x, float y, float width, float height)
    {
        TMP_Dropdown dropdown = MakeUI(objectName, parent, x, y, width, height).AddComponent<TMP_Dropdown>();
        List<TMP_Dropdown.OptionData> optionList = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < options.Length; i++)
        {
            optionList.Add(new TMP_Dropdown.OptionData(options[i]));
        }
        dropdown.options = optionList;
        return dropdown;
    }

    // A window: placed on the desktop with a CanvasGroup and its Window script, and a direct child "WindowBar" along
    // its top holding "CloseButton" (-> CloseWindow), "MinimizeButton" (-> MinimizeWindow), "DragArea" and "Title".
    // The DragWindow sits on the DragArea (it moves the DragArea's parent's parent, the window), or on the bar itself
    public static T MakeWindow<T>(string objectName, string title, Transform desktop, float x, float y, float width, float height, bool dragOnBar = false) where T : Window
    {
        GameObject windowObject = MakeUI(objectName, desktop, x, y, width, height);
        windowObject.AddComponent<CanvasGroup>();
        T window = windowObject.AddComponent<T>();

        GameObject windowBar = MakeUI("WindowBar", windowObject.transform, 0f, height - windowBarHeight, width, windowBarHeight);
        MakeButton("CloseButton", windowBar.transform, "X", width - windowBarHeight, 0f, windowBarHeight, windowBarHeight)
            .onClick.AddListener(window.CloseWindow);
        MakeButton("MinimizeButton", windowBar.transform, "_", width - 2f * windowBarHeight, 0f, windowBarHeight, windowBarHeight)
            .onClick.AddListener(window.MinimizeWindow);

        GameObject dragArea = MakeUI("DragArea", windowBar.transform, 0f, 0f, width - 2f * windowBarHeight, windowBarHeight);
        if (dragOnBar)
        {
            windowBar.AddComponent<DragWindow>();
        }
        else
        {
            dragArea.AddComponent<DragWindow>();
        }

        MakeText("Title", windowBar.transform, title, 10f, 0f, width - 3f * windowBarHeight, windowBarHeight);
        return window;
    }
}
