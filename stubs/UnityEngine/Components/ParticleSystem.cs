// Part of the stand-in for the Unity engine: a particle system shows nothing; it is playing from Play until Stop.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing; } }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.playing = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.playing = false;
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren) { }
    }
}
