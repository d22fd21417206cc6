// Stand-in for Unity's rendering, camera, animation and asset types: plain holders of the values the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = new Vector3[0];
        public AnimationCurve widthCurve;

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, this.positions, System.Math.Min(positions.Length, this.positions.Length));
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored and an unknown one reads false with no warning, unlike Unity, which
        /// warns that a parameter not defined in the controller does not exist.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    // Draws nothing
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
