// Part of the stand-in for the Unity engine: a UI text; it holds its string and settings and draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string shown = "";

        public virtual string text
        {
            get { return shown; }
            set { shown = value ?? ""; }
        }

    }
}
