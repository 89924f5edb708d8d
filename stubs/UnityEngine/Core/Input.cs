// Stand-in for the Unity engine: screen and touch input. The fingers on the screen are the ones the host
// sets for the frame (its drag and pinch commands); none otherwise.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Length) throw new System.ArgumentException("Index out of bounds.");
            return touches[index];
        }

        /// <summary>The host's touch screen: the fingers on it from now on (none to lift them all).</summary>
        public static void SetTouches(params Touch[] fingers) { touches = fingers; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
