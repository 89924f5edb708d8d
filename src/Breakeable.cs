/*
 * Lets an object take damage and, once its health reaches zero, become a free physics body that is
 * pushed by the hit and destroyed sixty seconds later. Later hits only set its velocity again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Breakeable : MonoBehaviour
{
    public float mass = 100.0f;

    private int meshIndex = 0;
    private Rigidbody rb;

    public float breakForceMultiplier = 1;		//set this higher for objects that should only start breaking under very strong forces

    public float health = 1;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void Break(Vector3 force, float damage)
    {
        if (health > 0)
        {
            health -= damage;
            if (health <= 0)
            {
                if (rb == null)
                {
                    // A Rigidbody is added only if Awake found none, and it takes the configured
                    // mass.
                    rb = gameObject.AddComponent<Rigidbody>();
                    rb.mass = mass;
                }
                rb.constraints = RigidbodyConstraints.None;
                // Velocity is force times the multiplier over mass: a force of 200 on mass 100
                // with multiplier 1 gives 2 units per second.
                rb.velocity = force * breakForceMultiplier / mass;
                Destroy(gameObject, 60);
            }
        }
        else
        {
            rb.velocity = force * breakForceMultiplier / mass;
        }
    }
}
