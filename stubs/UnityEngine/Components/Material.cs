// Part of the stand-in for the Unity engine: a material holds its shader.
namespace UnityEngine
{
    public class Material : Object
    {
        Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }
    }
}
