/*
 * Relays Unity pointer events to subscribers of five public delegates and passes itself along, so
 * one handler can serve several buttons. The active flag is set on press and on enter and cleared
 * on release and on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler {
    public bool active;
    public bool forward;
    
    /// <summary>
    /// Each delegate is checked for null before it is invoked, so events with no subscriber are
    /// dropped.
    /// </summary>
    public System.Action<PointerEventData, ControlsButton> Drag;
    public System.Action<PointerEventData, ControlsButton> PointerUp;
    public System.Action<PointerEventData, ControlsButton> PointerDown;
    public System.Action<PointerEventData, ControlsButton> PointerEnter;
    public System.Action<PointerEventData, ControlsButton> PointerExit;

    public void OnDrag(PointerEventData data) {
        if (Drag != null) Drag(data, this);
    }
    public void OnPointerUp(PointerEventData data) {
        active = false;
        if (PointerUp != null) PointerUp(data, this);
    }
    public void OnPointerDown(PointerEventData data) {
        active = true;
        if (PointerDown != null) PointerDown(data, this);
    }

    public void OnPointerEnter(PointerEventData data) {
        active = true;
        if (PointerEnter != null) PointerEnter(data, this);
    }

    public void OnPointerExit(PointerEventData data) {
        active = false;
        if (PointerExit != null) PointerExit(data, this);
    }
}
