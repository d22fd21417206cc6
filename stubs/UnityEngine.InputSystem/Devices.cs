// Stand-in for Unity's Input System: the input devices, the mouse and the keyboard (only the controls the scripts read).
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = new ButtonControl();
        // Screen position in pixels, (0, 0) at the lower left.
        public Vector2Control position { get; } = new Vector2Control();
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl mKey { get; } = new KeyControl();
        public KeyControl numpadMinusKey { get; } = new KeyControl();
    }
}
