/*
 * A serializable pairing of one renderer with one material, the element type of Meshes.
 */
using UnityEngine;

[System.Serializable]
public struct RendererMaterial
{
    public Renderer renderer;
    public Material material;
}
