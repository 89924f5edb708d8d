// Part of the stand-in for the Unity engine: a UI image showing a texture; it draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
