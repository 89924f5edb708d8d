/// <summary>
/// A serializable wrapper around an array of renderer and material pairs.
/// </summary>
[System.Serializable]
public struct Meshes
{
    public RendererMaterial[] meshesArray;
}
