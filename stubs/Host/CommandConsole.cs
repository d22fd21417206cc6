// Stand-in for Unity's player input and event system: the typed commands that drive the game, one a line.
// Frames run only inside commands: the input commands deliver their input, then one frame runs (as Unity's event
// system delivers input within a frame, and the screen is drawn after it); wait runs many; mouse and show run none.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;
using KeyboardDevice = UnityEngine.InputSystem.Keyboard;
using MouseDevice = UnityEngine.InputSystem.Mouse;

namespace UnityEngine
{
    public static class CommandConsole
    {
        private static bool quitRequested;

        static CommandConsole()
        {
            Application.quitting += () => quitRequested = true;
        }

        // Runs one command a line until `quit`, the end of input or Application.Quit.
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    return;
                }
            }
        }

        // Runs one command; false when the run should end (quit, or Application.Quit during the command).
        public static bool Execute(string line)
        {
            quitRequested = false;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] words = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            switch (command)
            {
                case "quit":
                    return false;
                case "wait":
                    if (words.Length == 1 && TryParse(words[0], out x))
                    {
                        Wait(x);
                    }
                    else
                    {
                        Print("usage: wait SECONDS");
                    }
                    break;
                case "click":
                    RunOnName(command, rest, Click);
                    break;
                case "toggle":
                    RunOnName(command, rest, Toggle);
                    break;
                case "enter":
                    RunOnName(command, rest, Enter);
                    break;
                case "exit":
                    RunOnName(command, rest, Exit);
                    break;
                case "show":
                    RunOnName(command, rest, name => Show(name));
                    break;
                case "key":
                    RunOnName(command, rest, Key);
                    break;
                case "set":
                    if (words.Length < 2)
                    {
                        Print("usage: set NAME VALUE");
                    }
                    else
                    {
                        string value = words[words.Length - 1];
                        Set(rest.Substring(0, rest.Length - value.Length).Trim(), value);
                    }
                    break;
                case "mouse":
                    if (words.Length == 2 && TryParse(words[0], out x) && TryParse(words[1], out y))
                    {
                        Mouse(x, y);
                    }
                    else
                    {
                        Print("usage: mouse X Y");
                    }
                    break;
                case "press":
                    Press();
                    break;
                case "release":
                    Release();
                    break;
                default:
                    Print("unknown command '" + command + "'");
                    break;
            }
            return !quitRequested;
        }

        private static void RunOnName(string command, string name, Action<string> run)
        {
            if (name.Length == 0)
            {
                Print("usage: " + command + " NAME");
            }
            else
            {
                run(name);
            }
        }

        // Runs `seconds` of game time.
        public static void Wait(float seconds)
        {
            Player.Wait(seconds);
        }

        // Clicks the first Button at or above the named object, then one frame runs.
        public static void Click(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                return;
            }
            Button button = target.GetComponentInParent<Button>();
            if (button == null)
            {
                Print("no Button at or above '" + name + "'");
                return;
            }
            Deliver(button.Click);
            Player.Step();
        }

        // Flips the Toggle on the named object, then one frame runs.
        public static void Toggle(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                return;
            }
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle == null)
            {
                Print("no Toggle on '" + name + "'");
                return;
            }
            Deliver(() => toggle.isOn = !toggle.isOn);
            Player.Step();
        }

        // Sets the Slider (a number) or TMP_Dropdown (an option index) on the named object, then one frame runs.
        public static void Set(string name, string value)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                return;
            }
            Slider slider = target.GetComponent<Slider>();
            TMP_Dropdown dropdown = target.GetComponent<TMP_Dropdown>();
            float number;
            int index;
            if (slider != null && TryParse(value, out number))
            {
                Deliver(() => slider.value = number);
                Player.Step();
            }
            else if (dropdown != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                Deliver(() => dropdown.value = index);
                Player.Step();
            }
            else if (slider == null && dropdown == null)
            {
                Print("no Slider or TMP_Dropdown on '" + name + "'");
            }
            else
            {
                Print("bad value '" + value + "'");
            }
        }

        // The pointer enters the named object: its IPointerEnterHandler components hear of it, then one frame runs.
        public static void Enter(string name)
        {
            GameObject target = Find(name);
            if (target != null)
            {
                foreach (MonoBehaviour handler in Handlers(target))
                {
                    IPointerEnterHandler enterHandler = handler as IPointerEnterHandler;
                    if (enterHandler != null)
                    {
                        Deliver(() => enterHandler.OnPointerEnter(new PointerEventData()));
                    }
                }
                Player.Step();
            }
        }

        // The pointer leaves the named object: its IPointerExitHandler components hear of it, then one frame runs.
        public static void Exit(string name)
        {
            GameObject target = Find(name);
            if (target != null)
            {
                foreach (MonoBehaviour handler in Handlers(target))
                {
                    IPointerExitHandler exitHandler = handler as IPointerExitHandler;
                    if (exitHandler != null)
                    {
                        Deliver(() => exitHandler.OnPointerExit(new PointerEventData()));
                    }
                }
                Player.Step();
            }
        }

        // Moves the mouse to screen position (x, y), in pixels from the lower left.
        public static void Mouse(float x, float y)
        {
            MouseDevice.current.position.Set(new Vector2(x, y));
        }

        // The left mouse button goes down, then one frame runs.
        public static void Press()
        {
            MouseDevice.current.leftButton.Press();
            Player.Step();
        }

        // The left mouse button goes up, then one frame runs.
        public static void Release()
        {
            MouseDevice.current.leftButton.Release();
            Player.Step();
        }

        // The key (m or numpadMinus) is pressed for one frame.
        public static void Key(string name)
        {
            KeyControl key = null;
            if (name.Equals("m", StringComparison.OrdinalIgnoreCase))
            {
                key = KeyboardDevice.current.mKey;
            }
            else if (name.Equals("numpadMinus", StringComparison.OrdinalIgnoreCase))
            {
                key = KeyboardDevice.current.numpadMinusKey;
            }
            if (key == null)
            {
                Print("unknown key '" + name + "'");
                return;
            }
            key.Press();
            Player.Step();
            key.Release();
        }

        // Prints (and returns) where the named object stands, then what shows at or under it, one active element a
        // line in hierarchy order; on the camera's object, also every sprite of the scene.
        public static string Show(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                return "no object named '" + name + "'";
            }
            Transform shown = target.transform;
            List<Transform> siblings = shown.parent != null ? shown.parent.children : Roots();
            List<string> lines = new List<string>();
            lines.Add(shown.name + ": at " + shown.position + ", " + (siblings.IndexOf(shown) + 1) + " of " + siblings.Count);
            ShowTree(shown, lines);
            if (target.GetComponent<Camera>() != null)
            {
                foreach (Transform root in Roots())
                {
                    ShowSprites(root, lines);
                }
            }
            foreach (string line in lines)
            {
                Print(line);
            }
            return string.Join("\n", lines);
        }

        private static void ShowTree(Transform transform, List<string> lines)
        {
            GameObject shown = transform.gameObject;
            if (!shown.activeSelf)
            {
                return;
            }
            string prefix = shown.name + ": ";
            CanvasGroup group = shown.GetComponent<CanvasGroup>();
            if (group != null && group.alpha == 0f)
            {
                lines.Add(prefix + "hidden");
                return;
            }
            TextMeshProUGUI text = shown.GetComponent<TextMeshProUGUI>();
            if (text != null && text.enabled)
            {
                string colour = text.color.Equals(Color.white) ? "" : " (" + text.color + ")";
                lines.Add(prefix + (text.text ?? "").Replace("\r", "").Replace("\n", "\\n") + colour);
            }
            Button button = shown.GetComponent<Button>();
            if (button != null && button.enabled && !button.interactable)
            {
                lines.Add(prefix + "disabled");
            }
            Image image = shown.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                lines.Add(prefix + (image.sprite != null ? image.sprite.name : "none"));
            }
            Toggle toggle = shown.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled)
            {
                lines.Add(prefix + toggle.isOn);
            }
            Slider slider = shown.GetComponent<Slider>();
            if (slider != null && slider.enabled)
            {
                lines.Add(prefix + slider.value.ToString(CultureInfo.InvariantCulture));
            }
            TMP_Dropdown dropdown = shown.GetComponent<TMP_Dropdown>();
            if (dropdown != null && dropdown.enabled)
            {
                lines.Add(prefix + dropdown.value);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                ShowTree(transform.GetChild(i), lines);
            }
        }

        private static void ShowSprites(Transform transform, List<string> lines)
        {
            if (!transform.gameObject.activeSelf)
            {
                return;
            }
            SpriteRenderer renderer = transform.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.enabled)
            {
                lines.Add(transform.name + ": " + (renderer.sprite != null ? renderer.sprite.name : "none") + " at " + transform.position);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                ShowSprites(transform.GetChild(i), lines);
            }
        }

        // The scene's top objects, active or not, in the order they were made
        private static List<Transform> Roots()
        {
            return Player.objects.Select(o => o.transform).Where(t => t.parent == null).ToList();
        }

        // Finds an active scene object by name; `A/B` is a B with an ancestor named A (and so on, leftwards).
        // Prints a line and gives null when there is none.
        private static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (bool wholeName in new[] { true, false })
            {
                foreach (Transform candidate in Object.FindObjectsOfType<Transform>())
                {
                    if (candidate.gameObject.activeInHierarchy
                        && (wholeName ? candidate.name == name : path.Length > 1 && Matches(candidate, path)))
                    {
                        return candidate.gameObject;
                    }
                }
            }
            Print("no object named '" + name + "'");
            return null;
        }

        private static bool Matches(Transform candidate, string[] path)
        {
            if (candidate.name != path[path.Length - 1])
            {
                return false;
            }
            Transform ancestor = candidate.parent;
            for (int i = path.Length - 2; i >= 0; i--)
            {
                while (ancestor != null && ancestor.name != path[i])
                {
                    ancestor = ancestor.parent;
                }
                if (ancestor == null)
                {
                    return false;
                }
                ancestor = ancestor.parent;
            }
            return true;
        }

        // The enabled behaviours on the object itself, in the order they were added.
        private static List<MonoBehaviour> Handlers(GameObject target)
        {
            List<MonoBehaviour> handlers = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in target.GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour.gameObject == target && behaviour.enabled)
                {
                    handlers.Add(behaviour);
                }
            }
            return handlers;
        }

        // As Unity's event system: an exception in a handler is logged and the run goes on.
        private static void Deliver(Action deliver)
        {
            try
            {
                deliver();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool TryParse(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static void Print(string line)
        {
            Console.WriteLine(line);
        }
    }
}
