// Part of the stand-in for the Unity engine: a light holds its settings and lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
