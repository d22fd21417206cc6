/*
 * Runs the desktop taskbar, keeping one button per open task in taskButtons, keyed by the task's
 * display name. Awake builds the name-to-icon table and finds the template button and mail icon.
 * Start takes the settings and mail windows from the parent DesktopManager. AddTask clones the
 * hidden template for a new name and wires its click to unhide the window. RemoveTask and
 * ClearAllTasks destroy buttons. The mail methods swap the icon sprite and drive the notification
 * animation, and OpenVolumePanel toggles the volume panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskBar : MonoBehaviour
{
    private Transform taskButtonTemplate;
    private Transform taskButtonContainer;
    private Transform taskTextTrans;

    public Dictionary<string, GameObject> taskButtons;

    private DesktopManager desktopManager;

    private GameObject settingsWindow;
    private GameObject mailWindow;

    public Sprite haveMailImage;
    public Sprite noMailImage;

    public Sprite[] taskImagesHolder;
    public Dictionary<string, Sprite> taskImages;

    public GameObject volumePanel;
    bool volumeIsOpen = false;

    public Animator notificationAnimator;

    public Image mailImage;

    private TMPro.TextMeshProUGUI timeText;

    private void Awake()
    {
        taskButtons = new Dictionary<string, GameObject>();
        taskImages = new Dictionary<string, Sprite>();

        taskButtonContainer = transform.Find("TaskContainer");

        if (taskButtonContainer)
        {
            Debug.Log("Container is not null");
            taskButtonTemplate = taskButtonContainer.Find("TaskButtonTemp");
        }
        else
        {
            Debug.Log("container is null");
        }

        // Searches every Image under the taskbar and keeps the last one whose object is named
        // MailIconImage.
        Image[] childImages = GetComponentsInChildren<Image>();

        foreach (Image child in childImages)
        {


            GameObject childGO = child.gameObject;

            if (childGO.name.Equals("MailIconImage"))
            {
                Debug.Log("found Mail icon");
                mailImage = child;
            }

        }

        // Holder slots 0 to 4 map to fixed task names, so the inspector order must match; slots
        // past 4 are ignored, and a shorter array leaves later names without an icon.
        for (int i = 0; i < taskImagesHolder.Length; i++)
        {
            switch (i)
            {
                case (0):
                    taskImages.Add("Dark Tower Market", taskImagesHolder[0]);
                    break;
                case (1):
                    taskImages.Add("Software Siege", taskImagesHolder[1]);
                    break;
                case (2):
                    taskImages.Add("Byte Coin Miner", taskImagesHolder[2]);
                    break;
                case (3):
                    taskImages.Add("Settings", taskImagesHolder[3]);
                    break;
                case (4):
                    taskImages.Add("Tower Analysis", taskImagesHolder[4]);
                    break;
                default:
                    break;
            }

            
        }


        // Starts hidden, matching volumeIsOpen being false.
        volumePanel.SetActive(false);
    }

    void Start()
    {
        // If no DesktopManager is found, settingsWindow and mailWindow stay null, and the open and
        // mail methods will then fail.
        desktopManager = GetComponentInParent<DesktopManager>();

        if (desktopManager)
        {
            settingsWindow = desktopManager.settingsApplicationWindow;
            mailWindow = desktopManager.mailApplicationWindow;
        }
        else
            Debug.LogWarning("Desktopmanager is null in taskbar script");
    }

    public void AddTask(string taskName, Window window)
    {
        // A name that already has a button is ignored, so reopening a task never adds a duplicate.
        if (!taskButtons.ContainsKey(taskName))
        {
            RectTransform taskTransform = Instantiate(taskButtonTemplate, taskButtonContainer).GetComponent<RectTransform>();
            taskTransform.gameObject.SetActive(true);

            
            taskButtons.Add(taskName, taskTransform.gameObject);

            // The added TaskButton keeps a reference to the window, while the click listener below
            // only unhides it.
            taskTransform.gameObject.AddComponent<TaskButton>();
            taskTransform.gameObject.GetComponent<TaskButton>().window = window;

            Transform taskImageTransform = taskTransform.Find("TaskImage");
            if (taskImageTransform)
            {
                // taskName must be one of the names registered in Awake, because the dictionary
                // indexer throws on an unknown key.
                taskImageTransform.gameObject.GetComponent<Image>().sprite = taskImages[taskName];
            }

            taskTransform.gameObject.GetComponent<Button>().onClick.AddListener(window.GetComponent<Window>().UnHide);


            // The text child is renamed to the task name, so it can no longer be found by the name
            // TaskName.
            taskTextTrans = taskTransform.Find("TaskName");
            taskTextTrans.gameObject.name = taskName;
            taskTextTrans.gameObject.GetComponent<TMPro.TextMeshProUGUI>().text = taskName;

        }
    }

    public void RemoveTask(string taskName)
    {
        // The name must be present, since the indexer throws on an unknown key; the entry is
        // removed after the destroy is queued.
        Destroy(taskButtons[taskName].gameObject);
        taskButtons.Remove(taskName);
    }

    public void OpenSettings()
    {
        settingsWindow.SetActive(true);
        settingsWindow.GetComponent<Window>().BringWindowToFront();

        // AddTask does nothing if the Settings button already exists, and the window is brought
        // forward again afterwards.
        this.AddTask("Settings", settingsWindow.GetComponent<Window>());
        settingsWindow.GetComponent<Window>().BringWindowToFront();
    }

    public void OpenMail()
    {
        mailWindow.SetActive(true);
        mailWindow.GetComponent<Window>().BringWindowToFront();

        notificationAnimator.SetBool("NotificationReceived", false);
    }

    public void OpenVolumePanel()
    {
        


        // Each call flips the panel between shown and hidden, using volumeIsOpen as the record of
        // its state.
        if (!volumeIsOpen)
        {
            volumePanel.SetActive(true);
            volumeIsOpen = true;
        }

        else
        {
            volumePanel.SetActive(false);
            volumeIsOpen = false;
        }

        
    }

    public void ChangeToNoMail()
    {
        mailImage.sprite = noMailImage;
    }

    public void ChangeToHaveMail()
    {
        mailImage.sprite = haveMailImage;

        // The notification only plays while the mail window is inactive in the hierarchy and
        // MailWindow.GetMailNotifications() returns true.
        if (!mailWindow.activeInHierarchy && MailWindow.GetMailNotifications())
        {
            notificationAnimator.SetBool("NotificationReceived", true);
        }
            
    }


    public void ClearAllTasks()
    {
        // Keys are copied out first because RemoveTask removes entries, and changing a dictionary
        // while a foreach runs over it throws.
        string[] keys = new string[taskButtons.Count];
        int i = 0;
        foreach (KeyValuePair<string, GameObject> kvp in taskButtons)
        {
            keys[i] = kvp.Key;
            i++;
        }

        for(int j = 0; j < keys.Length; j++)
        {
            RemoveTask(keys[j]);
        }

    }
}
