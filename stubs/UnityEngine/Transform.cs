// Stand-in for Unity's Transform and RectTransform: local values, world values through the parents, child order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parent and child links live in plain lists, and world values are found by walking up the
    /// parents; SetParent reorders these lists and passes the old active state to
    /// Player.ActiveChanged.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale);

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        // worldPositionStays keeps the world position, rotation and scale; else the local values stay
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            Player.ActiveChanged(gameObject, wasActive);
        }

        // Moves this transform to the end of the parent's children, without messages
        internal void Attach(Transform parent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Direct children only, active or not
        public Transform Find(string n)
        {
            // Only a single name is matched here; Unity's Find also accepts a slash-separated
            // path.
            foreach (Transform child in children)
            {
                if (child.gameObject.name == n)
                {
                    return child;
                }
            }
            return null;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public int GetSiblingIndex()
        {
            // A root transform gives 0 here, whereas Unity gives its index among the scene's root
            // objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (local - localPosition), localScale);
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    // UI objects: the position is the lower-left corner on screen
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The rect always starts at the origin here; Unity's starts at minus pivot times size, so
        /// with a centred pivot x is minus half the width.
        /// </summary>
        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
