using UnityEngine;

namespace Host
{
    /// <summary>The menu's screens and settings: sound and music, language, licence, links, missions.</summary>
    public static class MenuScreens
    {
        public static void Build(Transform canvas, MenuManager menu, GameObject firstScreen)
        {
        }
    }
}
