// Part of the stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
