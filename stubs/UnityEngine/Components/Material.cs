// Part of the stand-in for the Unity engine: a material holds its shader and named properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        struct Property
        {
            public string name;
            public object value;
        }

        List<Property> properties = new List<Property>();

        Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new List<Property>(source.properties);
        }

        public Shader shader { get; set; }

        object Get(string property)
        {
            foreach (Property p in properties)
                if (p.name == property) return p.value;
            return null;
        }

        void Set(string property, object value)
        {
            properties.RemoveAll(p => p.name == property);
            properties.Add(new Property { name = property, value = value });
        }

        public void SetColor(string property, Color value) { Set(property, value); }
        public Color GetColor(string property) { return Get(property) is Color c ? c : Color.white; }
        public void SetTexture(string property, Texture value) { Set(property, value); }
        public Texture GetTexture(string property) { return Get(property) as Texture; }
    }
}
