/*
 * Hides this object's renderers when it leaves the camera's view and the player is beyond the main
 * camera's far clip distance. It shows them again when the object becomes visible or the player
 * comes within that distance. A coroutine that runs once a second, only under an AI controller and
 * while its health is above zero, sets isPlayerNear and calls the visibility handlers directly.
 * Unity's own visibility callbacks then honour that flag.
 */
using System.Collections;
using UnityEngine;
using Invector;

public class DisableMesh : MonoBehaviour
{
    public Renderer[] renderers;
    private Transform tform;
    private Transform playerTransform;
    private bool isPlayerNear;
    private v_AIController aiController;
    readonly YieldInstruction yi = new WaitForSeconds(1f);

    void Awake()
    {
        // Replaces any inspector-assigned list with only the renderers on this GameObject.
        renderers = GetComponents<Renderer>();
        aiController = GetComponentInParent<v_AIController>();
        tform = transform;
    }

    // Each enable starts the check: deactivating the AI, as its controller does far from the
    // player, stops it.
    void OnEnable()
    {
        if (aiController)
        {
            // The far clip plane is read here, so later changes to it wait for the next enable.
            StartCoroutine(CheckPlayerPosition(Camera.main.farClipPlane));
        }
    }


    void OnBecameInvisible()
    {
        if (!isPlayerNear)
        {
            // While the player is within range, the renderers stay on even off screen.
            foreach (var r in renderers)
            {
                r.enabled = false;
            }
        }
    }

    void OnBecameVisible()
    {
        foreach (var r in renderers)
        {
            r.enabled = true;
        }
    }

    IEnumerator CheckPlayerPosition(float cameraFarPlane)
    {
        // Comparing squared distances avoids a square root. For example, a far plane of 100
        // compares against 10000, so a player 99 units away counts as near.
        float camSqr = cameraFarPlane * cameraFarPlane;
        while (aiController.currentHealth > 0)
        {
            yield return yi;

            if (!playerTransform && vGameController.instance)
            {
                // The player transform is fetched lazily and cached once found.
                playerTransform = vGameController.instance.currentController.GetTransform;
            }

            if (playerTransform)
            {
                if ((playerTransform.position - tform.position).sqrMagnitude <= camSqr)
                {
                    isPlayerNear = true;
                    OnBecameVisible();
                }
                else
                {
                    isPlayerNear = false;
                    OnBecameInvisible();
                }
            }
        }
    }
}
