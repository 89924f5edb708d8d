// Part of the stand-in for the Unity engine: the mesh a UI graphic fills; it keeps nothing.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }
}
