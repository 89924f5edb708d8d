// Part of the stand-in for the Unity engine: what GetCurrentAnimatorStateInfo tells of the state last played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string state, float time)
        {
            normalizedTime = time / length;
        }

        /// <summary>Time in the state over its length; every state counts a nominal length of one second.</summary>
        public float normalizedTime { get; }
        public float length { get { return 1f; } }

    }
}
