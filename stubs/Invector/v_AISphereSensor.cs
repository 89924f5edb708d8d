// Part of the stand-in for the Invector character-controller asset: what an AI looks out for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Invector
{
    [Serializable]
    public class v_AISphereSensor
    {
        /// <summary>When set, being hit does not make the attacker the AI's target.</summary>
        public bool passiveToDamage;
        public List<string> tagsToDetect = new List<string> { "Player" };

        /// <summary>Makes the AI look out for things tagged as t is.</summary>
        public void SetTagToDetect(Transform t)
        {
            if (t != null && !tagsToDetect.Contains(t.tag)) tagsToDetect.Add(t.tag);
        }
    }
}
