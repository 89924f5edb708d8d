// Part of the stand-in for the Unity engine: the canvas; it draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
