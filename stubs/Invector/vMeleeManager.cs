// Part of the stand-in for the Invector character-controller asset: a fighter's weapons, attacks and blocks.
using System.Collections.Generic;
using Invector;
using Invector.EventSystems;
using UnityEngine;

public class vMeleeManager : MonoBehaviour
{
    public vMeleeWeapon rightWeapon;
    public vMeleeWeapon leftWeapon;
    /// <summary>Damage and stamina cost of an attack with no attacking weapon.</summary>
    public vDamage defaultDamage = new vDamage(10);
    public float defaultStaminaCost = 20f;
    public float defaultAttackDistance = 1f;
    public vOnHitEvent onDamageHit = new vOnHitEvent();

    vIMeleeFighter assignedFighter;
    bool unarmedAttack;
    readonly HashSet<GameObject> struck = new HashSet<GameObject>();

    public bool isInited { get; private set; }

    /// <summary>The fighter the hits are sent in the name of; the one on this object or above it unless set.</summary>
    public vIMeleeFighter fighter
    {
        get { return assignedFighter ?? GetComponentInParent<vIMeleeFighter>(); }
        set { assignedFighter = value; }
    }

    /// <summary>With no weapon set, takes the first two weapons among its children, then is inited.</summary>
    void Awake()
    {
        if (rightWeapon == null && leftWeapon == null)
        {
            vMeleeWeapon[] found = GetComponentsInChildren<vMeleeWeapon>();
            if (found.Length > 0) rightWeapon = found[0];
            if (found.Length > 1) leftWeapon = found[1];
        }
        if (rightWeapon != null) rightWeapon.meleeManager = this;
        if (leftWeapon != null) leftWeapon.meleeManager = this;
        isInited = true;
    }

    public void SetRightWeapon(vMeleeWeapon weapon)
    {
        rightWeapon = weapon;
        if (weapon != null) weapon.meleeManager = this;
    }

    public void SetLeftWeapon(vMeleeWeapon weapon)
    {
        leftWeapon = weapon;
        if (weapon != null) weapon.meleeManager = this;
    }

    static bool Attacks(vMeleeWeapon w) { return w != null && w.meleeType != vMeleeType.OnlyDefense; }

    static bool Defends(vMeleeWeapon w) { return w != null && w.meleeType != vMeleeType.OnlyAttack; }

    vMeleeWeapon DefenseWeapon { get { return Defends(leftWeapon) ? leftWeapon : Defends(rightWeapon) ? rightWeapon : null; } }

    /// <summary>The stamina an attack costs: the right weapon's, else the left's, else defaultStaminaCost.</summary>
    public float GetAttackStaminaCost()
    {
        if (Attacks(rightWeapon)) return rightWeapon.staminaCost;
        if (Attacks(leftWeapon)) return leftWeapon.staminaCost;
        return defaultStaminaCost;
    }

    /// <summary>How close a target must be for an attack to reach it.</summary>
    public float GetAttackDistance()
    {
        if (Attacks(rightWeapon)) return rightWeapon.distanceToAttack;
        if (Attacks(leftWeapon)) return leftWeapon.distanceToAttack;
        return defaultAttackDistance;
    }

    /// <summary>Starts or ends an attack: the attacking weapons deal damage meanwhile, or bare hands deal defaultDamage.</summary>
    public void SetActiveAttack(bool value)
    {
        if (Attacks(rightWeapon)) rightWeapon.SetActiveDamage(value);
        if (Attacks(leftWeapon)) leftWeapon.SetActiveDamage(value);
        unarmedAttack = value && !Attacks(rightWeapon) && !Attacks(leftWeapon);
        if (unarmedAttack) struck.Clear();
    }

    void FixedUpdate()
    {
        if (unarmedAttack) vMeleeAttackObject.Strike(this, null, defaultDamage, defaultAttackDistance, struck);
    }

    /// <summary>A block needs a defending weapon and the attacker in front.</summary>
    public bool CanBlockAttack(Vector3 attackerPosition)
    {
        if (DefenseWeapon == null) return false;
        Vector3 to = attackerPosition - transform.position;
        to.y = 0f;
        return to.sqrMagnitude < 0.0001f || Vector3.Dot(transform.forward, to) >= 0f;
    }

    public int GetDefenseRate()
    {
        vMeleeWeapon w = DefenseWeapon;
        return w != null ? w.defenseRate : 0;
    }

    public bool CanBreakAttack()
    {
        vMeleeWeapon w = DefenseWeapon;
        return w != null && w.breakAttack;
    }

    public int GetDefenseRecoilID()
    {
        vMeleeWeapon w = DefenseWeapon;
        return w != null ? w.recoilID : 0;
    }

    /// <summary>Called when a block lands; the stand-in has nothing to play for it.</summary>
    public void OnDefense()
    {
    }
}
