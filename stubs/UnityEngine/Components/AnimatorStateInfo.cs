// Part of the stand-in for the Unity engine: what GetCurrentAnimatorStateInfo tells of the state last played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float time)
        {
            this.state = state;
            normalizedTime = time / length;
        }

        /// <summary>Time in the state over its length; every state counts a nominal length of one second.</summary>
        public float normalizedTime { get; }
        public float length { get { return 1f; } }

        static string ShortName(string name) { return name.Substring(name.LastIndexOf('.') + 1); }

        /// <summary>True for the name of the state last played, with or without its layer ("Base Layer.Open").</summary>
        public bool IsName(string name)
        {
            if (state == null || name == null) return false;
            return name == state || ShortName(name) == ShortName(state) && (!name.Contains(".") || !state.Contains("."));
        }
    }
}
