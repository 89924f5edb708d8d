using UnityEngine;

namespace Host
{
    /// <summary>The menu's shops: the shop controller, its header tabs, each shop with its cards, the no-money panel.</summary>
    public static class MenuShops
    {
        public static void Build(Transform canvas, MenuManager menu, GameObject firstScreen)
        {
        }
    }
}
