/*
 * Serializable prize entry of type, prefab object and a chance the inspector limits to 0–100.
 */
using UnityEngine;

[System.Serializable]
public struct PrizesPrefabs
{
    public PrizeType type;
    public GameObject prizeObject;
    [Range(0, 100)]
    public float chance;
}
