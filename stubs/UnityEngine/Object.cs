// Stand-in for Unity's UnityEngine.Object: names, null semantics of destroyed objects, Instantiate, Destroy, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        internal bool destroyPending;

        // A component's name is its GameObject's name
        public string name
        {
            get
            {
                Component component = this as Component;
                return !ReferenceEquals(component, null) && !ReferenceEquals(component.owner, null) ? component.owner.name : objectName;
            }
            set
            {
                Component component = this as Component;
                if (!ReferenceEquals(component, null) && !ReferenceEquals(component.owner, null))
                {
                    component.owner.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // Destroyed objects are equal to null and test false, as in Unity
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, position, rotation);
        }

        // Copies the original's whole GameObject tree (a component original gives the copy's component).
        // Without a position the copy keeps the original's world place (no parent) or local place (under parent).
        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                asset.name = original.name + "(Clone)";
                Serialization.CopyFields(original, asset, map);
                return asset;
            }

            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null)
            {
                t.Attach(parent);
            }
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null)
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
            }
            if (!Player.building && root.activeInHierarchy)
            {
                Player.Activated(root);
            }
            return map[original];
        }

        // New GameObjects and fresh components (not woken), children in order; fields are copied afterwards
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            GameObject copy = new GameObject(source.name, from is RectTransform);
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelf;
            Transform to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform)
            {
                ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            }
            map[source] = copy;
            map[from] = to;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component fresh = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(fresh);
                    map[component] = fresh;
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(to);
            }
            return copy;
        }

        // Takes effect at the end of the frame (called between frames: at the end of the next one)
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.destroyPending)
            {
                return;
            }
            obj.destroyPending = true;
            Player.pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored and every object goes to DestroyNow, whereas Unity
            // refuses to destroy an asset unless that argument is true.
            Player.DestroyNow(obj);
        }

        // Only components of active GameObjects of the scene
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Player.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    found.Add((T)(Object)go);
                }
                foreach (Component component in go.components)
                {
                    if (component is T)
                    {
                        found.Add((T)(Object)component);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
