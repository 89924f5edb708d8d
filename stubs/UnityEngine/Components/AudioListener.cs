// Part of the stand-in for the Unity engine: the listener hears nothing; it holds the master volume.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
