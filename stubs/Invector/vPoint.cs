// Part of the stand-in for the Invector character-controller asset: a point an AI walks to and may stay at.
using System.Collections.Generic;
using UnityEngine;

namespace Invector
{
    /// <summary>
    /// A point for AI to visit: up to maxVisitors at once may enter it (CanEnter, Enter) and stay
    /// timeToStay seconds, counting as on their way there (IsOnWay) until they Exit.
    /// </summary>
    public class vPoint : MonoBehaviour
    {
        public bool isValid = true;
        public float areaRadius = 1f;
        public float timeToStay = 0f;
        public int maxVisitors = 1;

        readonly List<Transform> visitors = new List<Transform>();

        public Vector3 position { get { return transform.position; } }

        public bool CanEnter(Transform visitor)
        {
            visitors.RemoveAll(v => v == null);
            return visitors.Contains(visitor) || visitors.Count < maxVisitors;
        }

        public bool IsOnWay(Transform visitor)
        {
            return visitors.Contains(visitor);
        }

        public void Enter(Transform visitor)
        {
            if (!visitors.Contains(visitor)) visitors.Add(visitor);
        }

        public void Exit(Transform visitor)
        {
            visitors.Remove(visitor);
        }
    }
}
