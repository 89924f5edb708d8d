/*
 * Turns pointer drags on a panel into a look vector that is refreshed every frame. The event
 * callbacks add up the screen-space drag motion in deltaVector2. Update turns that sum into
 * currentVector and then resets it, so currentVector holds only the last frame's movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsPanel : MonoBehaviour {
    public bool active { get; private set; }
    
    private static ControlsPanel instance;
    public  Vector3 currentVector;
    private Vector2 deltaVector2;
    private Vector2 lastPoint;
    public float multiplier = 5;

    public static ControlsPanel Instance {
        get {
            if (instance == null) instance = FindObjectOfType<ControlsPanel>();
            return instance;
        }
    }

    public void PointerDown(BaseEventData eventData) {
        var data = eventData as PointerEventData;
        
        lastPoint = data.position;
        this.active = true;
    }
    
    public void Drag(BaseEventData eventData) {
        var data = eventData as PointerEventData;
        // The delta is last minus current, so a drag to the right gives a negative x. Several drag
        // events in one frame add up.
        deltaVector2 += lastPoint - data.position;
        lastPoint = data.position;
        this.active = true;
    }

    public void PointerExit(BaseEventData eventData) {
        this.active = false;
        currentVector = Vector3.zero;
    }

    public void Update() {
        // Dividing by screen height keeps the value independent of resolution: a 108-pixel drag on
        // a 1080-pixel screen with multiplier 5 gives 0.5.
        currentVector = multiplier * deltaVector2 / Screen.height;
        deltaVector2 = Vector2.zero;
    }
}
