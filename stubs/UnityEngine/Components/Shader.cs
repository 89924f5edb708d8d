// Part of the stand-in for the Unity engine: a shader is a name; Find gives one for any name.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
