// Stand-in for the maker's analytics SDK: the singleton the game reports its events through; it prints them and sends nothing.
using UnityEngine;

namespace AnalyticsPack
{
    /// <summary>
    /// Lives on an object in a scene (the host keeps it across scenes). The game's parameters
    /// (an IEngineParams such as the game's EventsEscape) are handed to engineParams by whoever
    /// builds the object; without them the events print their own parameters only. A second
    /// Analytics appearing while one lives removes itself, so the first stays the Instance.
    /// </summary>
    public class Analytics : MonoSingleton<Analytics>
    {
        public Menu currentMenu = Menu.MainMenu;
        public IEngineParams engineParams;

        AnalyticsEvents analyticsEvents;

        public AnalyticsEvents events
        {
            get
            {
                if (analyticsEvents == null)
                    analyticsEvents = new AnalyticsEvents(this);
                return analyticsEvents;
            }
        }

        protected override void Awake()
        {
            foreach (Analytics other in FindObjectsOfType<Analytics>())
            {
                if (other != this)
                {
                    Destroy(this);
                    return;
                }
            }
            base.Awake();
        }
    }
}
