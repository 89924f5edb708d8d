/*
 * A serializable pairing of a name with a prefab game object.
 */
using UnityEngine;

[System.Serializable]
public struct ModelPrefabs
{
    public string name;
    public GameObject prefab;
}
