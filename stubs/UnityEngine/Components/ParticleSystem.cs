// Part of the stand-in for the Unity engine: a particle system shows nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { Play(true); }

        public void Play(bool withChildren) { }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren) { }
    }
}
