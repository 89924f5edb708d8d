/*
 * Applies one material set from materialsForPlayer to every renderer under root, or under this
 * object when root is unset. Awake collects the renderers, then gives objects without a
 * vThirdPersonController a random set and gives the player the saved skin of the current hero.
 */
using Invector.CharacterController;
using System;
using UnityEngine;

public class CustomizeMaterial : MonoBehaviour
{
    private Renderer[] renderers;

    public MaterialsArray[] materialsForPlayer;
    public Transform root;

    private int count;
    private int currentMaterialNumber = -1;

    private void Awake()
    {

        if (root!=null)
        {
            renderers = root.GetComponentsInChildren<Renderer>();
        }
        else renderers = GetComponentsInChildren<Renderer>();

        count = materialsForPlayer.Length;

        if (!GetComponent<vThirdPersonController>())
        {
            // currentMaterialNumber is still -1 at this point, so these objects always get a
            // random set.
            if (currentMaterialNumber < 0)
            {
                SetRandomMaterial();
            }
        }else
        {
            if (SaveManager.Instance)
            {
                SetMaterialByNumber(SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentSkin);
            }
        }
    }

    public void SetRandomMaterial()
    {
        if (count == 0)
        {
            return;
        }

        // The integer Range(0, 1000) yields 0 to 999, so with 3 sets a roll of 500 gives 500 % 3 =
        // 2.
        currentMaterialNumber = UnityEngine.Random.Range(0, 1000) % count;

        SetMaterials();
    }

    public void SetMaterialByNumber(int num)
    {
        if (count == 0 || num>=count || num<0)
        {
            return;
        }

        currentMaterialNumber = num;

        SetMaterials();
    }

    private void SetMaterials()
    {
        foreach (Renderer rend in renderers)
        {
            if (rend)
            {
                // Every renderer receives the whole array of the chosen set, one material per
                // sub-mesh slot.
                rend.sharedMaterials = materialsForPlayer[currentMaterialNumber].materials;
            }
        }
    }

}
