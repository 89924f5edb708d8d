// Part of the stand-in for the Unity engine: the animator takes its parameters and animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }
}
