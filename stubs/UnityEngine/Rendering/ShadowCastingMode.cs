// Part of the stand-in for the Unity engine: the UnityEngine.Rendering namespace, as far as the game names it.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
