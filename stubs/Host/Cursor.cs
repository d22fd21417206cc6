// Stand-in for Unity's Cursor: the cursor image (kept readable in `current`, null for the system arrow, and printed) and
// its lock mode.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto
    }

    public enum CursorLockMode
    {
        Confined
    }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
            Debug.Log("Cursor: " + (texture != null ? texture.name : "arrow"));
        }
    }
}
