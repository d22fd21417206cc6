// Stand-in for Unity's Screen: the window's size and full-screen mode (printed when set), and the display's resolution
// (1920 x 1080).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        private static bool fullScreenFlag;

        public static bool fullScreen
        {
            get => fullScreenFlag;
            set
            {
                fullScreenFlag = value;
                Debug.Log("Resolution: " + width + " x " + height + (fullScreenFlag ? ", full screen" : ", windowed"));
            }
        }

        public static Resolution currentResolution { get; } = new Resolution { width = 1920, height = 1080 };

        /// <summary>
        /// Width and height change at once here, whereas in Unity a resolution switch takes effect
        /// only after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
