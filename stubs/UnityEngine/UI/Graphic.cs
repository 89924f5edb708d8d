// Part of the stand-in for the Unity engine: the base of the drawn UI components; it holds values and draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>Fills the mesh the graphic would draw; the stand-in draws nothing and never calls it.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
