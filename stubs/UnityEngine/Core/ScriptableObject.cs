// Stand-in for the Unity engine: data assets.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            CallMessage(so, "Awake");
            CallMessage(so, "OnEnable");
            return so;
        }

        static void CallMessage(ScriptableObject so, string name)
        {
            var m = EngineLoop.FindMethod(so.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) m.Invoke(so, null);
        }
    }
}
