// Part of the stand-in for the Unity engine: the canvas and its groups; they hold values and draw nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
