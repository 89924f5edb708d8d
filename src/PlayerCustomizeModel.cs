/*
 * Shows one group of renderers from an inspector-filled list and hides the others, giving each
 * shown renderer the material stored with it. Awake picks a random group, and SetMesh picks one by
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCustomizeModel : MonoBehaviour
{
    public List<Meshes> materialsList;

    /// <summary>
    /// Set only in Awake, so entries added to materialsList later are never considered.
    /// </summary>
    private int count;
    private int currentMeshNumber = -1;

    private void Awake()
    {
        count = materialsList.Count;
        SetRandomMesh();
    }

    public void SetRandomMesh()
    {
        if(count == 0)
            return;

        // The upper bound is exclusive, so with 3 groups this yields 0, 1 or 2.
        currentMeshNumber = Random.Range(0, count);
        SetModelMesh();
    }

    public void SetMesh(int num)
    {
        // With 3 groups, SetMesh(3) or SetMesh(-1) returns early and the current group stays
        // shown.
        if (count == 0 || num >= count || num < 0)
            return;

        currentMeshNumber = num;
        SetModelMesh();
    }

    private void SetModelMesh()
    {
        for (int i = 0; i < count; i++)
        {
            if (i != currentMeshNumber)
            {
                for (int j = 0; j < materialsList[i].meshesArray.Length; j++)
                {
                    materialsList[i].meshesArray[j].renderer.gameObject.SetActive(false);
                }
            }
        }

        // Runs after the hiding loop so the chosen group ends up active.
        for (int j = 0; j < materialsList[currentMeshNumber].meshesArray.Length; j++)
        {
            materialsList[currentMeshNumber].meshesArray[j].renderer.gameObject.SetActive(true);
            materialsList[currentMeshNumber].meshesArray[j].renderer.sharedMaterial =  materialsList[currentMeshNumber].meshesArray[j].material;
        }
    }
}
