using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the desktop scene that the start builds, as the start does, before each test
public abstract class DesktopTest
{
    protected DesktopTest()
    {
        // Time scale and mail notifications are static and outlive the scene. Without this, fast
        // speed or silenced tutorial mail from one test would carry into the next.
        Time.timeScale = 1f;
        MailWindow.SetMailNotifications(true);
        Player.RegisterScene(DesktopScene.sceneName, DesktopScene.Build);
        Player.LoadScene(DesktopScene.sceneName);
    }

    protected static TowerDefenseManager manager => Object.FindObjectOfType<TowerDefenseManager>();

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // Boots to the desktop, opens Software Siege and the miner and starts a game on the chosen difficulty, then runs a
    // few frames (the windows just opened start)
    protected static void StartGame(string difficultyToggle = "EasyToggle")
    {
        // 10.5 s: the desktop shows at 10 s.
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("SoftwareSiegeIcon");
        CommandConsole.Click("ByteCoinMinerIcon");
        // Easy is already on at the start, so only another difficulty is toggled.
        if (difficultyToggle != "EasyToggle")
        {
            CommandConsole.Toggle(difficultyToggle);
        }
        CommandConsole.Click("StartButton");
        CommandConsole.Wait(0.1f);
    }
}
