/*
 * A UI Graphic that clears every mesh it is asked to build, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyCanvasRenderer : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
