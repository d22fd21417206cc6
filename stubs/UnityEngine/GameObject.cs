// Stand-in for Unity's GameObject: components, active state, searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object simply reads as inactive in this stub, unlike Unity, which throws
    /// MissingReferenceException when a destroyed GameObject is used.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        Transform transformComponent;

        public GameObject(string name) : this(name, false)
        {
        }

        // typeof(RectTransform) in the list makes the transform a RectTransform
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformComponent = rect ? new RectTransform() : new Transform();
            Attach(transformComponent);
            Player.objects.Add(this);
        }

        public int layer { get; set; }

        public Transform transform => transformComponent;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfFlag)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // SetActive on a destroyed object returns quietly in this stub, whereas Unity throws
            // MissingReferenceException.
            if (activeSelfFlag == value || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            Player.ActiveChanged(this, wasActive);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            component.addOrder = ++Player.addCounter;
            components.Add(component);
            Player.components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds what [RequireComponent] asks first; on an active object (outside a scene build) the component wakes at once
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                {
                    MakeRectTransform();
                }
                return transformComponent;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.requiredComponent != null && FindComponent(require.requiredComponent) == null)
                {
                    AddComponent(require.requiredComponent);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Serialization.ApplyDefaults(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !Player.building && activeInHierarchy)
            {
                Player.Wake(behaviour);
            }
            return component;
        }

        // Replaces the plain Transform by a RectTransform in the same place of the hierarchy
        void MakeRectTransform()
        {
            Transform old = transformComponent;
            RectTransform rect = new RectTransform();
            rect.owner = this;
            rect.addOrder = old.addOrder;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children.AddRange(old.children);
            foreach (Transform child in rect.children)
            {
                child.parentTransform = rect;
            }
            components[components.IndexOf(old)] = rect;
            Player.components[Player.components.IndexOf(old)] = rect;
            old.destroyed = true;
            transformComponent = rect;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        // This object first, then its children depth first; only active objects
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found, false);
            return found.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> found, bool firstOnly)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in go.components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (Collect(child.gameObject, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        // This object first, then its parents; only active objects
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        // Only active objects of the scene
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
