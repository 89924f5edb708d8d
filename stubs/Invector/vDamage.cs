// Part of the stand-in for the Invector character-controller asset: the damage one hit carries.
using System;
using UnityEngine;

namespace Invector
{
    [Serializable]
    public class vDamage
    {
        public int damageValue = 15;
        public bool ignoreDefense;
        [HideInInspector] public Transform sender;
        [HideInInspector] public Transform receiver;
        [HideInInspector] public Vector3 hitPosition;

        public vDamage() { }

        public vDamage(int value)
        {
            damageValue = value;
        }

        public vDamage(vDamage other)
        {
            damageValue = other.damageValue;
            ignoreDefense = other.ignoreDefense;
            sender = other.sender;
            receiver = other.receiver;
            hitPosition = other.hitPosition;
        }

        /// <summary>Lowers the damage by a percentage: 30 takes 30% off.</summary>
        public void ReduceDamage(float percentage)
        {
            damageValue = (int)(damageValue * (100f - Mathf.Clamp(percentage, 0f, 100f)) / 100f);
        }
    }
}
