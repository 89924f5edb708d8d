/*
 * Swaps a live model for a ragdoll copy. `Load` spawns the ragdoll prefab beside this object,
 * copies each child transform's pose onto the ragdoll transform at the same index, remembers a
 * bone named with Hips, and deactivates this object. `ExplosionLoad` then pushes every ragdoll
 * body outward, while `PunchLoad` sets only the hips velocity, pointing away from the given
 * position.
 */
using UnityEngine;

public class RagdollLoader : MonoBehaviour
{
    public GameObject ragdoll;
    public GameObject newModel;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public Transform Load()
    {
        newModel = Instantiate(ragdoll, transform.position, transform.rotation);
        newModel.transform.parent = transform.parent;

        var rootBones = GetComponentsInChildren<Transform>();
        var ragdollBones = newModel.GetComponentsInChildren<Transform>();

        Transform hips = null;

        // Matching relies on both hierarchies listing their transforms in the same order; the loop
        // runs over this object's transform count.
        for (var i = 0; i < rootBones.Length; i++)
        {
            ragdollBones[i].position = rootBones[i].position;
            ragdollBones[i].rotation = rootBones[i].rotation;
            ragdollBones[i].localScale = rootBones[i].localScale;

            // If several bones match, the last one found is returned.
            if (ragdollBones[i].name.Contains("Hips") || ragdollBones[i].name.Contains("hips"))
            {
                hips = ragdollBones[i];
            }
        }

        gameObject.SetActive(false);

        return hips;
    }

    public void ExplosionLoad(Vector3 explosionPosition, float explosionForce)
    {
        Load();
        var rbs = newModel.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody rb in rbs)
        {
            rb.AddExplosionForce(explosionForce, explosionPosition, 100);
        }
    }

    public void PunchLoad(Vector3 explosionPosition, float explosionForce)
    {
        var hips = Load();
        
        if (hips != null)
        {
            var rb = hips.gameObject.GetComponent<Rigidbody>();

            if (rb != null)
            {
                rb.velocity = (hips.position - explosionPosition).normalized * explosionForce;
            }
        }
    }
}
