// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal int addOrder;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        // On an active, woken MonoBehaviour this calls OnEnable / OnDisable
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null)
                {
                    Player.EnabledChanged(behaviour);
                }
            }
        }

        // Instantiate copies the flag without any message
        internal void CopyEnabled(Behaviour from)
        {
            enabledFlag = from.enabledFlag;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;    // Awake was called
        internal bool started;   // Start was called
        internal bool live;      // OnEnable was called and OnDisable not since

        // Runs the routine to its first yield at once
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Player.StopCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(instance);
            return instance;
        }
    }
}
