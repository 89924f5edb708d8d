// Part of the stand-in for the Unity engine: the controller asset an animator runs.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
