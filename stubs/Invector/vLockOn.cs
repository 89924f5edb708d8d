// Part of the stand-in for the Invector character-controller asset: locking the player onto a nearby target.
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The lock-on button locks onto the nearest target within range, or releases the one held. A
/// target is a living character other than the player, or anything tagged as in tagsToFind.
/// The lock is released when the target dies, goes or leaves the range.
/// </summary>
public class vLockOn : MonoBehaviour
{
    public string lockOnInput = "LockOn";
    public float range = 10f;
    public List<string> tagsToFind = new List<string> { "Enemy" };
    /// <summary>Raised with the target locked; onUnLockOnTarget with null, as the player now holds none.</summary>
    public vOnLockOnTarget onLockOnTarget = new vOnLockOnTarget();
    public vOnLockOnTarget onUnLockOnTarget = new vOnLockOnTarget();

    Transform target;

    public Transform currentTarget { get { return target; } }

    void Update()
    {
        if (!ReferenceEquals(target, null) && !IsValid(target)) Release();
        if (CrossPlatformInputManager.GetButtonDown(lockOnInput))
        {
            if (!ReferenceEquals(target, null)) Release();
            else LockOn(FindTarget());
        }
    }

    public void StopLockOnForcibly()
    {
        if (!ReferenceEquals(target, null)) Release();
    }

    void LockOn(Transform found)
    {
        if (found == null) return;
        target = found;
        onLockOnTarget.Invoke(found);
    }

    void Release()
    {
        target = null;
        onUnLockOnTarget.Invoke(null);
    }

    Transform Candidate(Collider c)
    {
        vCharacter character = c.GetComponentInParent<vCharacter>();
        Transform t = character != null ? character.transform : tagsToFind.Contains(c.tag) ? c.transform : null;
        if (t == null || t == transform || t.IsChildOf(transform) || transform.IsChildOf(t)) return null;
        return t;
    }

    bool IsValid(Transform t)
    {
        if (t == null || !t.gameObject.activeInHierarchy) return false;
        vCharacter character = t.GetComponent<vCharacter>();
        if (character != null && character.isDead) return false;
        return (t.position - transform.position).sqrMagnitude <= range * range;
    }

    Transform FindTarget()
    {
        Transform best = null;
        float bestDistance = float.MaxValue;
        foreach (Collider c in Physics.OverlapSphere(transform.position, range, Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            Transform t = Candidate(c);
            if (t == null || !IsValid(t)) continue;
            float d = (t.position - transform.position).sqrMagnitude;
            if (d < bestDistance)
            {
                best = t;
                bestDistance = d;
            }
        }
        return best;
    }
}
