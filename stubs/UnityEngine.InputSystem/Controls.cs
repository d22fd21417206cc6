// Stand-in for Unity's Input System: the button, key and 2D-vector controls of the devices.
// Press, Release and Set are the stand-in's own: the console (or a test) works the devices through them.
namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; private set; }
        public bool wasReleasedThisFrame { get; private set; }

        public ButtonControl()
        {
            // The "this frame" flags hold for the frame they were set before.
            Player.frameEnded += () =>
            {
                wasPressedThisFrame = false;
                wasReleasedThisFrame = false;
            };
        }

        public bool IsPressed()
        {
            return isPressed;
        }

        public void Press()
        {
            if (!isPressed)
            {
                isPressed = true;
                wasPressedThisFrame = true;
            }
        }

        public void Release()
        {
            if (isPressed)
            {
                isPressed = false;
                wasReleasedThisFrame = true;
            }
        }
    }

    public class KeyControl : ButtonControl
    {
    }

    public class Vector2Control
    {
        private Vector2 value;

        public Vector2 ReadValue()
        {
            return value;
        }

        public void Set(Vector2 value)
        {
            this.value = value;
        }
    }
}
