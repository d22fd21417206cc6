/*
 * Drives the desktop scene through the CommandConsole (waits, clicks, pointer enter, press and
 * release, slider and dropdown values, toggles, keys) and checks what the scene shows: texts,
 * sprite names, sibling order, CanvasGroup alpha, mixer parameters, the cursor and captured
 * printed output. Each test starts from the scene that DesktopTest's constructor loads, and most
 * first wait 10.5 s so that the boot screen is gone. Dispose puts back the screen and quality
 * settings, because they outlive the scene.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static DesktopSteps;

// Jobs 1-6 and 21: the desktop, its windows, mail, taskbar, settings and cursor
public class DesktopJobTests : DesktopTest, IDisposable
{
    // The settings test changes the screen and quality, which outlive the scene
    public void Dispose()
    {
        // ToScreen in DesktopSteps scales by Screen.width / 1920, which is 1 at this width, so the
        // next test's drags land where they are aimed.
        Screen.SetResolution(1920, 1080, false);
        QualitySettings.SetQualityLevel(5);
    }

    [Fact]
    public void BootTypesTheTextShowsTheDesktopAt10SecondsAndTheMailsArriveAt12()
    {
        // A writer started once types on over the frames until its text is whole
        TextWriter writer = new TextWriter();
        TextMeshProUGUI typedText = new GameObject("TypedText").AddComponent<TextMeshProUGUI>();
        writer.AddWriter(typedText, "Starting desktop...", 0.05f);
        // StartCoroutine belongs to MonoBehaviour, so the StartScreen's BootText hosts the
        // writer's routine.
        Find<BootText>("StartScreen").StartCoroutine(writer.WriterStart(0f));
        CommandConsole.Wait(1f);
        Assert.Equal("Starting desktop...", typedText.text);
        string typed = Text("BootLine1");
        Assert.NotEqual("", typed);
        // xUnit's StartsWith takes the expected start first, so this checks that the typed text is
        // a non-empty prefix of the full line, whether typing is part way or done.
        Assert.StartsWith(typed, "ByteOS 1.0 - starting up");

        // After 1 s plus 8.9 s (9.9 s in all) the boot screen is still there and no mail has come;
        // at 10.1 s it is gone.
        CommandConsole.Wait(8.9f);
        Assert.NotNull(GameObject.Find("StartScreen"));
        Assert.Equal("NoMail", SpriteName("MailIconImage"));
        CommandConsole.Wait(0.2f);
        Assert.Null(GameObject.Find("StartScreen"));

        // At 12.1 s the mail icon and the taskbar's notification flag both show new mail.
        CommandConsole.Wait(2f);
        Assert.Equal("HaveMail", SpriteName("MailIconImage"));
        Assert.True(Find<TaskBar>("TaskBar").notificationAnimator.GetBool("NotificationReceived"));
    }

    [Fact]
    public void AnIconOpensItsWindowInFrontWithATaskButtonAndItsFirstTipMailOnce()
    {
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("SoftwareSiegeIcon");
        Transform window = GameObject.Find("SoftwareSiegeApplication").transform;
        // The index childCount - 6 leaves five siblings after the window, so the newly opened
        // window is in front of every other window.
        Assert.Equal(window.parent.childCount - 6, window.GetSiblingIndex());

        GameObject taskName = GameObject.Find("Software Siege");
        Assert.Equal("Software Siege", taskName.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("SoftwareSiegeLogo", taskName.transform.parent.Find("TaskImage").GetComponent<Image>().sprite.name);

        // Opened again: no second task button, no second tip
        CommandConsole.Click("SoftwareSiegeApplication/CloseButton");
        CommandConsole.Click("SoftwareSiegeIcon");
        CommandConsole.Wait(0.1f);
        Assert.Single(Find<TaskBar>("TaskBar").taskButtons);
        CommandConsole.Click("MailButton");
        Assert.Equal("Subject: Your network", Text("SubjectText"));
        CommandConsole.Click("MailApplication/TraverseRight");
        Assert.Equal("NoMail", SpriteName("MailIconImage"));
    }

    [Fact]
    public void MinimizeCloseDragAndClickMoveHideAndRaiseTheWindow()
    {
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("DarkTowerMarketIcon");
        CanvasGroup group = Find<CanvasGroup>("DarkTowerMarketApplication");
        Transform store = group.transform;
        CommandConsole.Click("DarkTowerMarketApplication/MinimizeButton");
        // Minimizing only makes the window transparent, and its task button brings it back.
        Assert.Equal(0f, group.alpha);
        CommandConsole.Click("Dark Tower Market");
        Assert.Equal(1f, group.alpha);

        // Drag the title bar by (-100, -70)
        CommandConsole.Enter("DarkTowerMarketApplication/DragArea");
        // Dragging from (1100, 570) to (1000, 500) moves the window by (-100, -70), from (1010,
        // 60) to (910, -10). The short wait lets a frame see the moved mouse before the release.
        CommandConsole.Mouse(1100f, 570f);
        CommandConsole.Press();
        CommandConsole.Mouse(1000f, 500f);
        CommandConsole.Wait(0.05f);
        CommandConsole.Release();
        CommandConsole.Exit("DarkTowerMarketApplication/DragArea");
        Assert.True(new Vector3(910f, -10f, 0f) == store.position);

        // Settings opens in front; a click on the store brings the store back in front
        CommandConsole.Click("SettingsIcon");
        Assert.True(store.GetSiblingIndex() < GameObject.Find("SettingsApplication").transform.GetSiblingIndex());
        // A press and release anywhere on the store raises it above Settings again.
        CommandConsole.Enter("DarkTowerMarketApplication");
        CommandConsole.Press();
        CommandConsole.Release();
        Assert.Equal(store.parent.childCount - 6, store.GetSiblingIndex());

        CommandConsole.Click("DarkTowerMarketApplication/CloseButton");
        CommandConsole.Wait(0.1f);
        // Closing deactivates the window, puts it back at (1010, 60) and removes its task button.
        Assert.False(store.gameObject.activeSelf);
        Assert.True(new Vector3(1010f, 60f, 0f) == store.position);
        Assert.Null(GameObject.Find("Dark Tower Market"));
    }

    [Fact]
    public void MailIsReadLeftAndRightAndTutorialMailCanBeSilenced()
    {
        // Before any mail the arrows show nothing and fail nowhere
        CommandConsole.Wait(11f);
        CommandConsole.Click("MailButton");
        Assert.DoesNotContain("Error:", Output(() =>
        {
            CommandConsole.Click("MailApplication/TraverseLeft");
            CommandConsole.Click("MailApplication/TraverseRight");
        }));
        CommandConsole.Click("MailApplication/CloseButton");

        // At 12.1 s the mails have arrived, and opening the mail window clears the notification
        // flag.
        CommandConsole.Wait(1.1f);
        CommandConsole.Click("MailButton");
        Assert.False(Find<TaskBar>("TaskBar").notificationAnimator.GetBool("NotificationReceived"));
        Assert.Equal("Subject: Welcome to ByteOS", Text("SubjectText"));
        // The three mails wrap around. Right from the third returns to the first, and left from
        // the first goes to the third ("Virus alert", from IT Security). The icon only shows no
        // mail after the wrap back to the first.
        CommandConsole.Click("MailApplication/TraverseRight");
        CommandConsole.Click("MailApplication/TraverseRight");
        Assert.Equal("From: IT Security", Text("FromText"));
        CommandConsole.Click("MailApplication/TraverseLeft");
        Assert.Equal("Subject: Mining 101", Text("SubjectText"));
        CommandConsole.Click("MailApplication/TraverseRight");
        Assert.Equal("HaveMail", SpriteName("MailIconImage"));
        CommandConsole.Click("MailApplication/TraverseRight");
        Assert.Equal("Subject: Welcome to ByteOS", Text("SubjectText"));
        Assert.Equal("NoMail", SpriteName("MailIconImage"));
        CommandConsole.Click("MailApplication/TraverseLeft");
        Assert.Equal("Subject: Virus alert", Text("SubjectText"));

        // Tutorial mail off: a new tip makes no sound and no notification
        CommandConsole.Click("SettingsIcon");
        // DesktopTest's constructor turns mail notifications back on for every test, so this
        // toggle turns them off. The tip from opening Tower Analysis then arrives with no sound
        // and no notification flag.
        CommandConsole.Toggle("TutorialMailToggle");
        CommandConsole.Click("MailApplication/CloseButton");
        string output = Output(() => CommandConsole.Click("TowerAnalysisIcon"));
        Assert.DoesNotContain("Playing MailNotification", output);
        Assert.Equal("HaveMail", SpriteName("MailIconImage"));
        Assert.False(Find<TaskBar>("TaskBar").notificationAnimator.GetBool("NotificationReceived"));
    }

    [Fact]
    public void TheClockShowsTimeAndDateAndTheVolumePanelSetsTheMasterVolume()
    {
        // Reading the clock format before and after the wait lets the assertion hold even if the
        // minute changes in between.
        string before = string.Format("{0:h:mm tt}", DateTime.Now) + "\n" + DateTime.Today.ToString("d");
        CommandConsole.Wait(0.1f);
        string after = string.Format("{0:h:mm tt}", DateTime.Now) + "\n" + DateTime.Today.ToString("d");
        Assert.Contains(Text("Clock"), new[] { before, after });

        CommandConsole.Click("VolumeButton");
        CommandConsole.Set("VolumeSlider", "0.1");
        // -20 for 0.1 (and -40 for 0.01 below) agrees with 20·log10 of the slider value.
        Find<VolumePanel>("VolumePanel").audioMixer.GetFloat("MasterVolume", out float volume);
        Assert.Equal(-20f, volume, 3);
        CommandConsole.Click("VolumeButton");
        Assert.Null(GameObject.Find("VolumePanel"));
        // The panel closed and reopened still shows 0.1.
        CommandConsole.Click("VolumeButton");
        Assert.Equal(0.1f, Find<Slider>("VolumeSlider").value, 3);
    }

    [Fact]
    public void SettingsSetResolutionQualityFullScreenAndVolumesAndQuitEndsTheRun()
    {
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("SettingsIcon");
        CommandConsole.Wait(0.1f);
        Assert.Equal(8, Find<TMP_Dropdown>("ResolutionDropdown").options.Count);
        // Option 7 of the eight gives 1024×576.
        CommandConsole.Set("ResolutionDropdown", "7");
        Assert.Equal((1024, 576), (Screen.width, Screen.height));
        CommandConsole.Set("GraphicsQualityDropdown", "1");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        CommandConsole.Toggle("FullScreenToggle");
        Assert.True(Screen.fullScreen);

        CommandConsole.Set("SFXVolumeSlider", "0.1");
        CommandConsole.Set("MusicVolumeSlider", "0.01");
        AudioMixer mixer = Find<SettingsManager>("SettingsApplication").audioMixer;
        mixer.GetFloat("SFXVolume", out float sfx);
        mixer.GetFloat("MusicVolume", out float music);
        Assert.Equal((-20f, -40f), (MathF.Round(sfx), MathF.Round(music)));

        // The volume panel changes the master volume while Settings is closed: reopened, its slider shows it
        CommandConsole.Click("SettingsApplication/CloseButton");
        // The volume panel and Settings' master slider share the master volume, and the SFX slider
        // keeps its own 0.1.
        CommandConsole.Click("VolumeButton");
        CommandConsole.Set("VolumeSlider", "0.5");
        CommandConsole.Click("SettingsIcon");
        Assert.Equal(0.5f, Find<Slider>("MasterVolumeSlider").value, 3);
        Assert.Equal(0.1f, Find<Slider>("SFXVolumeSlider").value, 3);

        // The scene loaded again keeps the quality set, and Settings opened anew shows it
        CommandConsole.Key("m");
        // After "m" the boot runs again, hence the 10.5 s wait. The quality level survives the
        // reload, and the dropdown picks it up.
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("SettingsIcon");
        CommandConsole.Wait(0.1f);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, Find<TMP_Dropdown>("GraphicsQualityDropdown").value);

        Assert.False(CommandConsole.Execute("click QuitButton"));
    }

    [Fact]
    public void PointingAtAnIconShowsTheHandCursorAndLeavingResetsIt()
    {
        CommandConsole.Enter("SoftwareSiegeIcon");
        // Entering an icon shows the HoverHand cursor, and leaving resets it to the default
        // (null).
        Assert.Equal("HoverHand", Cursor.current.name);
        CommandConsole.Exit("SoftwareSiegeIcon");
        Assert.Null(Cursor.current);
    }
}
