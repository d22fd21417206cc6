using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Fixed-size, non-draggable mail reader. Unread mail waits in mailToShow; shown mail moves to
/// mailList, which the arrow buttons browse by mailListIndex.
/// </summary>
public class MailWindow : Window
{
    DragWindow dragWindow;

    private AudioManager audioManager;

    public AudioClip mailSoundClip;

    public TextMeshProUGUI toText;
    public TextMeshProUGUI fromText;
    public TextMeshProUGUI subjectText;
    public TextMeshProUGUI messageText;

    private Queue<MailObject> mailToShow;
    public MailObject[] introduction;

    public Button traverseRight;
    public Button traverseLeft;

    private List<MailObject> mailList;
    private int mailListIndex;

    /// <summary>
    /// Static, so the setting is shared by every MailWindow.
    /// </summary>
    public static bool mailNotificationsOn = true;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();
        mailToShow = new Queue<MailObject>();
        mailList = new List<MailObject>();


        //Unique window stuff
        minHeight = 400f;
        minWidth = 470f;
        // Max equals min, so the window stays at 470x400.
        maxHeight = minHeight;
        maxWidth = minWidth;
        canChangeSize = false;
        windowDimensions = new Vector2(minWidth, minHeight);

        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, windowDimensions.x);
        window.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, windowDimensions.y);


        dragWindow = GetComponentInChildren<DragWindow>();
        if (dragWindow)
        {
            dragWindow.canDrag = false;
        }
        else Debug.LogWarning("dragwindow is null in mail window script");
        


        TextMeshProUGUI[] texts = GetComponentsInChildren<TextMeshProUGUI>();
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].gameObject.name.Equals("ToText"))
            {
                toText = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("FromText"))
            {
                fromText = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("SubjectText"))
            {
                subjectText = texts[i];
            }
            else if (texts[i].gameObject.name.Equals("MessageText"))
            {
                messageText = texts[i];
            }
        }

        Button[] buttons = GetComponentsInChildren<Button>();

        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].gameObject.name.Equals("TraverseRight"))
            {
                traverseRight = buttons[i];
            } else if (buttons[i].gameObject.name.Equals("TraverseLeft"))
            {
                traverseLeft = buttons[i];
            }
        }

        // Both buttons must exist as children named TraverseRight and TraverseLeft; the fields are
        // used here without a check.
        traverseRight.onClick.AddListener(delegate { TraverseMailRight(); });
        traverseLeft.onClick.AddListener(delegate { TraverseMailLeft(); });

        audioManager = FindObjectOfType<AudioManager>();


    }

    /// <summary>
    /// Does not call base.Update, so only bring-to-front handling runs for this window.
    /// </summary>
    protected override void Update()
    {
        if (cm.leftButton.wasPressedThisFrame && cursorInRect)
        {
            BringWindowToFront();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        gameObject.SetActive(false);
    }

    public override void MinimizeWindow()
    {
        if (windowBar)
        {
            windowBar.GetComponent<DragWindow>().ResetBools();
        }
        else Debug.LogWarning("windowbar is null");
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Opening the window shows one unread mail, and only when the queue is not empty.
        if (mailToShow.Count > 0)
        {
            ShowMail();
        }
    }

    private void OnDisable()
    {
        // The taskbar switches to no mail only if nothing is left unread when the window hides.
        if (mailToShow.Count == 0)
        {
            desktopManager.taskBar.GetComponent<TaskBar>().ChangeToNoMail();
        }
    }

    //pop out and show one mail message
    public void ShowMail()
    {
        // The queue must not be empty; Queue.Dequeue throws InvalidOperationException if it is.
        // The mail moves to the read list and the index points at it.
        MailObject mObj = mailToShow.Dequeue();
        mailList.Add(mObj);
        mailListIndex = mailList.Count - 1;
        toText.text = "To: " + mObj.toText;
        fromText.text = "From: " + mObj.fromText;
        subjectText.text = "Subject: " + mObj.subjectText;
        messageText.text = mObj.bodyText;
        GetComponent<Window>().BringWindowToFront();
    }

    private void DisplayMailFromList()
    {
        if (mailList.Count == 0)
        {
            return;
        }
        MailObject mObj = mailList[mailListIndex];
        toText.text = "To: " + mObj.toText;
        fromText.text = "From: " + mObj.fromText;
        subjectText.text = "Subject: " + mObj.subjectText;
        messageText.text = mObj.bodyText;
    }

    public void AddMail(MailObject mail)
    {
        mailToShow.Enqueue(mail);
        desktopManager.taskBar.GetComponent<TaskBar>().ChangeToHaveMail();
        if (mailNotificationsOn) audioManager.PlaySFX(mailSoundClip, AudioManager.SFXCategory.UI, 1f);
        
    }

    /// <summary>
    /// One notification sound plays for the whole batch. An empty array still flags mail on the
    /// taskbar.
    /// </summary>
    public void AddMail(MailObject[] mail)
    {
        foreach (MailObject item in mail)
        {
            mailToShow.Enqueue(item);
        }
        desktopManager.taskBar.GetComponent<TaskBar>().ChangeToHaveMail();
        if (mailNotificationsOn) audioManager.PlaySFX(mailSoundClip,AudioManager.SFXCategory.UI, 1f);
    }

    private void TraverseMailRight()
    {
        mailListIndex++;
        // Past the end, the next unread mail is pulled if there is one. Otherwise the index wraps
        // to 0 and the mail flag clears. Example: 3 read, index 2 becomes 3, nothing unread, index
        // becomes 0.
        if (mailListIndex >= mailList.Count)
        {
            if (mailToShow.Count > 0)
            {
                ShowMail();
            }
            else
            {
                mailListIndex = 0;
                desktopManager.taskBar.GetComponent<TaskBar>().ChangeToNoMail();
            }
            
        }
        DisplayMailFromList();
    }
    private void TraverseMailLeft()
    {
        mailListIndex--;
        if (mailListIndex < 0)
        {
            // Wraps to the last read mail. With an empty list the index becomes -1, and
            // DisplayMailFromList returns before using it.
            mailListIndex = mailList.Count - 1;
        }
        DisplayMailFromList();
    }

    public IEnumerator startIntroduction()
    {
        yield return new WaitForSeconds(12f);
        AddMail(introduction);
    }

    public static void SetMailNotifications(bool val)
    {
        mailNotificationsOn = val;
    }

    public static bool GetMailNotifications()
    {
        return mailNotificationsOn;
    }
}
