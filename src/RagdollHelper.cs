/*
 * Wraps a character's ragdoll parts so they can be frozen and later released. The constructor
 * collects joints, rigidbodies and colliders under the root and makes every rigidbody kinematic,
 * frozen and gravity-free. The `TurnOn` overloads undo that, zero the velocities and push each
 * body with an explosion of radius 100.
 */
using System;
using UnityEngine;

[Serializable]
public class RagdollHelper
{
    public GameObject rootObject;
    public CharacterJoint[] joints;
    public Rigidbody[] rbs;
    public Collider[] colliders;

    public RagdollHelper(GameObject _rootObject)
    {
        rootObject = _rootObject;
        joints = rootObject.GetComponentsInChildren<CharacterJoint>();
        rbs = rootObject.GetComponentsInChildren<Rigidbody>();
        colliders = rootObject.GetComponentsInChildren<Collider>();

        foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = true;
            rb.constraints = RigidbodyConstraints.FreezeAll;
            rb.useGravity = false;
        }
    }

    public void TurnOn()
    {
        // With zero force the explosion adds nothing, so the bodies simply fall.
        TurnOn(0);
    }

    public void TurnOn(Vector3 explosionPosition, float explosionForce)
    {
        foreach (Rigidbody rb in rbs)
        {
            rb.constraints = RigidbodyConstraints.None;
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.velocity = Vector3.zero;
        }

        foreach (Rigidbody rb in rbs)
        {
            rb.AddExplosionForce(explosionForce, explosionPosition, 100);
        }
    }

    public void TurnOn(float explosionForce)
    {
        TurnOn(rootObject.transform.position, explosionForce);
    }
}
