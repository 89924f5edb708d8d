/*
 * Serializable description of a named animation action. Act sends each listed event's function
 * name, in array order, to its game object and that object's children through BroadcastMessage.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterAction
{
    public string name;
    public string animationName;
    public bool interrupt;
    public bool mustEnd;
    public float speed = 1;
    public float blendTime = 0;

    public AnimationEvent[] events;

    [Serializable]
    public class AnimationEvent
    {
        public GameObject go;
        public string functionName;
        public float delay;
    }

    public void Act()
    {
        foreach (var ae in events)
        {
            ae.go.BroadcastMessage(ae.functionName);
        }
    }

}
