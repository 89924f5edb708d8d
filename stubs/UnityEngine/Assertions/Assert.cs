// Part of the stand-in for the Unity engine: assertions, which log an error when they fail, as in a development build.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) Debug.LogError("Assertion failed. " + (message ?? "Value was False"));
        }

        public static void IsNotNull(Object value, string message = null)
        {
            if (value == null) Debug.LogError("Assertion failed. " + (message ?? "Value was Null"));
        }
    }
}
