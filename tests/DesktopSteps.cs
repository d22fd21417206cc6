using System;
using System.Linq;
using TMPro;
using UnityEngine;

// Small steps the tests share: the player's drag from the store, clicks in the game view, texts and printed output
public static class DesktopSteps
{
    // The screen point over Software Siege's game view that shows the world point: the inverse of
    // TowerDefenseManager.ConvertToTDCoordinates (camera extents over the window, less its 30 px bar)
    public static Vector2 ToScreen(Vector2 world)
    {
        Window window = GameObject.Find("SoftwareSiegeApplication").GetComponent<Window>();
        // Window sizes are in 1920-wide units. On a 1024-wide screen they shrink by 1024 / 1920 =
        // 0.533.
        float scale = Screen.width / 1920f;
        float size = UnityEngine.Object.FindObjectOfType<Camera>().orthographicSize;
        // Example: on a 1920x1080 screen with orthographicSize 5 the extents are (8.89, 5). World
        // (0, 0) then lands half the view in from windowPosition.
        Vector2 extents = new Vector2(size * Screen.width / Screen.height, size);
        // The 30 px bar is taken off in reference units, before scaling.
        Vector2 view = new Vector2(window.windowDimensions.x, window.windowDimensions.y - 30f) * scale;
        return new Vector2(window.windowPosition.x + (world.x + extents.x) / (2f * extents.x) * view.x,
            window.windowPosition.y + (world.y + extents.y) / (2f * extents.y) * view.y);
    }

    // Points at the world point over the game view and lets the view see the mouse
    public static void PointAt(Vector2 world)
    {
        CommandConsole.Enter("GameViewPort");
        Vector2 screen = ToScreen(world);
        CommandConsole.Mouse(screen.x, screen.y);
        CommandConsole.Wait(0.1f);
    }

    // Presses on a store tower button, drags over the game view to the world point and releases: the newest tower
    public static Tower DragTower(string storeButton, Vector2 world)
    {
        CommandConsole.Enter(storeButton);
        CommandConsole.Press();
        // The press starts on the button. Leaving it before pointing makes the release land over
        // the game view, not the button.
        CommandConsole.Exit(storeButton);
        PointAt(world);
        CommandConsole.Release();
        return UnityEngine.Object.FindObjectOfType<TowerDefenseManager>().GetNewestTower();
    }

    // Presses and releases the mouse over the world point in the game view (the player's click there)
    public static void ClickAt(Vector2 world)
    {
        PointAt(world);
        CommandConsole.Press();
        CommandConsole.Release();
    }

    // Opens the mail, reads on until no mail is left and closes it
    public static void ReadAllMail()
    {
        CommandConsole.Click("MailButton");
        // Capped at 20 steps so a mail icon that never clears can't hang the test.
        for (int i = 0; i < 20 && SpriteName("MailIconImage") == "HaveMail"; i++)
        {
            CommandConsole.Click("MailApplication/TraverseRight");
        }
        CommandConsole.Click("MailApplication/CloseButton");
    }

    // The active object of that name; `A/B` is a B under an A
    public static GameObject Obj(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            // Searches the whole subtree, root included, and takes the first active match. A
            // missing root or step gives null, and Text and SpriteName then throw.
            found = found.GetComponentsInChildren<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => g.name == names[i] && g.activeInHierarchy);
        }
        return found;
    }

    public static string Text(string path)
    {
        return Obj(path).GetComponent<TextMeshProUGUI>().text;
    }

    public static string SpriteName(string path)
    {
        return Obj(path).GetComponent<UnityEngine.UI.Image>().sprite.name;
    }

    // What the game prints (Debug.Log, the clips played) while the steps run
    public static string Output(Action steps)
    {
        System.IO.TextWriter before = Console.Out;
        System.IO.StringWriter captured = new System.IO.StringWriter();
        Console.SetOut(captured);
        try
        {
            steps();
        }
        finally
        {
            // Restored even when a step throws, so one failing test can't swallow the output of
            // the next.
            Console.SetOut(before);
        }
        return captured.ToString();
    }
}
