// Part of the stand-in for the Unity engine: events with runtime listeners. The listeners are kept in a
// delegate field, so Instantiate copies them and rebinds those aimed at objects of the copied tree.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>As Unity does, a listener whose target object was destroyed is skipped.</summary>
        internal static bool AllowInvoke(Delegate listener)
        {
            return !(listener.Target is Object o) || o != null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void RemoveAllListeners() { listeners = null; }

        public void Invoke()
        {
            if (listeners == null) return;
            foreach (UnityAction call in listeners.GetInvocationList())
                if (AllowInvoke(call)) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void RemoveListener(UnityAction<T0> call) { listeners -= call; }
        public void RemoveAllListeners() { listeners = null; }

        public void Invoke(T0 arg0)
        {
            if (listeners == null) return;
            foreach (UnityAction<T0> call in listeners.GetInvocationList())
                if (AllowInvoke(call)) call(arg0);
        }
    }
}
