using UnityEngine;

namespace Host
{
    /// <summary>Scene 2 "game".</summary>
    public static class GameScene
    {
        public static void Build()
        {
            Make.MainCamera();
        }
    }
}
