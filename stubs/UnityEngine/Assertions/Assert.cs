// Part of the stand-in for the Unity engine: assertions, which log an error when they fail, as in a development build.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
