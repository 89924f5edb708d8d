// Part of the stand-in for the Unity engine: a camera holds its settings and draws nothing; of the renders
// asked for in code (Render) it keeps the count and where it stood for the last. Camera.main is the first
// enabled camera on an active object tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height of the target texture, else of the screen.</summary>
        public float aspect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return h == 0f ? 1f : w / h;
            }
        }

        /// <summary>How many times Render was asked for, and the camera's position and orthographic size at the last.</summary>
        public int renderCount { get; private set; }
        public Vector3 lastRenderPosition { get; private set; }
        public float lastRenderSize { get; private set; }

        /// <summary>Draws nothing; counts the render and keeps where the camera stood.</summary>
        public void Render()
        {
            renderCount++;
            lastRenderPosition = transform.position;
            lastRenderSize = orthographicSize;
        }
    }
}
