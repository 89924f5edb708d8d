// Part of the stand-in for the Unity engine: the event system; current is the first enabled one.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; }
            set
            {
                enabledSystems.Remove(value);
                if (value != null) enabledSystems.Insert(0, value);
            }
        }


        protected virtual void OnEnable() { if (!enabledSystems.Contains(this)) enabledSystems.Add(this); }

        protected virtual void OnDisable() { enabledSystems.Remove(this); }
    }
}
