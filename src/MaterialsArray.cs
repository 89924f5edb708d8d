/*
 * A serializable wrapper that holds one array of materials as a single field.
 */
using UnityEngine;

[System.Serializable]
public struct MaterialsArray
{
    public Material[] materials;
}
