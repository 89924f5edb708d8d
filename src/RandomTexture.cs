/*
 * `Awake` applies the item `materials.RandomItem` returns to the attached renderer; a null or
 * empty list leaves the renderer unchanged. `SetMaterial` also records the material in
 * `appliedMaterial`.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RandomTexture : MonoBehaviour
{
    public Material[] materials;
    public Material appliedMaterial;
    private Renderer renderer;

    private void Awake()
    {
        renderer = GetComponent<Renderer>();

        if (materials != null && materials.Length > 0)
            SetMaterial(materials.RandomItem());
    }

    private void Update()
    {
    }

    public void SetMaterial(Material mat)
    {
        appliedMaterial = mat;
        renderer.material = mat;
    }
}
