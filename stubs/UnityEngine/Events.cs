// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent, listeners called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        // For Instantiate: a new event of the same type; a listener whose target has a copy is bound to that copy
        internal UnityEventBase CopyRemapped(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.listeners.Clear();
            foreach (Delegate listener in listeners)
            {
                object target = remap(listener.Target);
                copy.listeners.Add(ReferenceEquals(target, listener.Target) ? listener : Delegate.CreateDelegate(listener.GetType(), target, listener.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(listener => listener.Equals(call));
        }

        // Listeners added or removed during the call take effect at the next one
        public void Invoke()
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no RemoveListener, so a one-argument
    /// listener can't be taken off.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
