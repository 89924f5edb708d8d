// Part of the stand-in for the Invector character-controller asset: an object that deals melee damage while active.
using System;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using Invector.EventSystems;
using UnityEngine;

public class vMeleeAttackObject : MonoBehaviour
{
    public vDamage damage = new vDamage();
    /// <summary>How far from its fighter the object reaches.</summary>
    public float distanceToAttack = 1.5f;
    public vOnHitEvent onDamageHit = new vOnHitEvent();
    /// <summary>Raised after each hit this object deals.</summary>
    public Action ApplyDamageAction;
    [HideInInspector] public vMeleeManager meleeManager;

    bool canApplyDamage;
    readonly HashSet<GameObject> struck = new HashSet<GameObject>();

    /// <summary>Added to the damage of each hit this object deals; damage.damageValue is left as it is set.</summary>
    public int damageModifier;

    /// <summary>While active, each fixed step hits what is in reach, each thing once per activation.</summary>
    public void SetActiveDamage(bool value)
    {
        canApplyDamage = value;
        if (value) struck.Clear();
    }

    void FixedUpdate()
    {
        if (!canApplyDamage) return;
        vMeleeManager manager = meleeManager != null ? meleeManager : GetComponentInParent<vMeleeManager>();
        if (manager == null) return;
        Strike(manager, this, damage, distanceToAttack, struck);
    }

    /// <summary>
    /// Hits every attack receiver or character whose solid (not trigger) collider lies within reach
    /// of the fighter (the body the manager belongs to, also the damage's sender) and not behind
    /// it, skipping the fighter itself, things sharing its tag and things already struck. Each hit
    /// carries a copy of template with sender, receiver and hit position, plus the source's damageModifier.
    /// </summary>
    internal static void Strike(vMeleeManager manager, vMeleeAttackObject source, vDamage template, float reach, HashSet<GameObject> struck)
    {
        vIMeleeFighter fighter = manager.fighter;
        vCharacter owner = manager.GetComponentInParent<vCharacter>();
        Transform self = fighter != null ? fighter.transform : owner != null ? owner.transform : manager.transform;
        Vector3 origin = self.position;
        foreach (Collider c in Physics.OverlapSphere(origin, reach, Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            if (c.transform.IsChildOf(self) || (!self.CompareTag("Untagged") && c.CompareTag(self.tag))) continue;
            Vector3 point = c.ClosestPoint(origin);
            Vector3 to = point - origin;
            to.y = 0f;
            if (to.sqrMagnitude > 0.0001f && Vector3.Dot(self.forward, to) < 0f) continue;

            vIAttackReceiver receiver = c.GetComponentInParent<vIAttackReceiver>();
            vCharacter character = c.GetComponentInParent<vCharacter>();
            Component target = (Component)receiver ?? character;
            if (target == null || struck.Contains(target.gameObject)) continue;
            if (character != null && character.isDead) continue;
            struck.Add(target.gameObject);

            var hit = new vDamage(template) { sender = self, receiver = target.transform, hitPosition = point };
            if (source != null) hit.damageValue += source.damageModifier;
            var info = new vHitInfo();
            if (source != null) source.onDamageHit.Invoke(info);
            manager.onDamageHit.Invoke(info);
            if (receiver != null) receiver.OnReceiveAttack(hit, fighter);
            else character.TakeDamage(hit);
            if (source != null && source.ApplyDamageAction != null) source.ApplyDamageAction();
        }
    }
}
