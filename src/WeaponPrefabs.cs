/// <summary>
/// A serializable struct with only a name field; unlike ModelPrefabs, it has no prefab.
/// </summary>
[System.Serializable]
public struct WeaponPrefabs
{
    public string name;
}
