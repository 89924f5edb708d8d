// Part of the stand-in for the Invector character-controller asset: the asset's typed events.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Invector
{
    /// <summary>Raised once when a character dies, with the character's game object.</summary>
    [Serializable]
    public class vOnDeadEvent : UnityEvent<GameObject> { }

    /// <summary>Raised when a character takes damage, after its health is lowered.</summary>
    [Serializable]
    public class vOnReceiveDamage : UnityEvent<vDamage> { }

    /// <summary>Raised when a melee weapon or manager lands a hit.</summary>
    [Serializable]
    public class vOnHitEvent : UnityEvent<vHitInfo> { }

    /// <summary>Raised by the lock-on with the target it locked or released.</summary>
    [Serializable]
    public class vOnLockOnTarget : UnityEvent<Transform> { }
}
