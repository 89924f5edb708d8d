// Part of the stand-in for the Unity engine: a shader is a name.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
