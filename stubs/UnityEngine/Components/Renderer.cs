// Part of the stand-in for the Unity engine: renderers hold their materials and draw nothing. As in Unity,
// reading material gives the renderer its own copy of a shared material the first time.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool[] owned = new bool[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                owned = new bool[shared.Length];
            }
        }

        public Material material
        {
            get { return shared.Length > 0 ? Own(0) : null; }
            set
            {
                if (shared.Length == 0) sharedMaterial = value;
                else
                {
                    shared[0] = value;
                    owned[0] = false;
                }
            }
        }

        Material Own(int i)
        {
            if (!owned[i] && shared[i] != null)
            {
                Material copy = new Material(shared[i]);
                copy.name = shared[i].name + " (Instance)";
                shared[i] = copy;
                owned[i] = true;
            }
            return shared[i];
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
