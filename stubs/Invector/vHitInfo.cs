// Part of the stand-in for the Invector character-controller asset: what a melee hit struck.
using UnityEngine;

public class vHitInfo
{
    public vMeleeAttackObject attackObject;
    public Collider targetCollider;
    public Vector3 hitPoint;

    public vHitInfo(vMeleeAttackObject attackObject, Collider targetCollider, Vector3 hitPoint)
    {
        this.attackObject = attackObject;
        this.targetCollider = targetCollider;
        this.hitPoint = hitPoint;
    }
}
