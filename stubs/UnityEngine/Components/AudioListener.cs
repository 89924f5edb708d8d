// Part of the stand-in for the Unity engine: the listener hears nothing; it holds the master volume.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        static float masterVolume = 1f;

        public static float volume
        {
            get { return masterVolume; }
            set { masterVolume = Mathf.Clamp01(value); }
        }

        public static bool pause { get; set; }
    }
}
