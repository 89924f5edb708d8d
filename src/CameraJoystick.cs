/*
 * A UI drag handle that moves within MovementRange of its start position and reports the
 * normalized offset through CrossPlatformInput virtual axes and through optional callbacks.
 * OnEnable registers the axes, and OnDrag moves the handle and feeds UpdateVirtualAxes.
 * OnPointerUp snaps the handle back and reports zero, and OnDisable removes the axes. Pointer-down
 * only fires endMoveAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using System;

public class CameraJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public enum AxisOption
    {
        Both, // Use both
        OnlyHorizontal, // Only horizontal
        OnlyVertical // Only vertical
    }

    public int MovementRange = 100;
    public AxisOption axesToUse = AxisOption.Both;

    public string horizontalAxisName = "Horizontal";

    public string verticalAxisName = "Vertical";

    /// <summary>
    /// Scales only horizontal drags, as the factor (sensitivity + 0.25) * 0.5; at 0.5 that is
    /// 0.375.
    /// </summary>
    [HideInInspector] public float sensitivity = 0.5f;

    CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;

    CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

    Vector3 m_StartPos;

    bool m_UseX;
    bool m_UseY;

    Transform selfTransform;

    /// <summary>
    /// Called with the same normalized values as the axes, except that the horizontal value has the
    /// opposite sign.
    /// </summary>
    public Action<float> moveHorizontalAction;
    public Action<float> moveVerticalAction;

    public Action endMoveAction;

    void OnEnable()
    {
        CreateVirtualAxes();
    }

    void Start()
    {
        selfTransform = transform;
        m_StartPos = selfTransform.position;
    }


    void UpdateVirtualAxes(Vector3 value)
    {
        // Worked example: MovementRange 100 and the handle at start + (50, 50) gives delta (-0.5,
        // 0.5). The horizontal axis gets 0.5 while moveHorizontalAction gets -0.5, and both
        // vertical outputs get 0.5.
        var delta = m_StartPos - value;
        delta.y = -delta.y;
        delta /= MovementRange;
        if (m_UseX)
        {
            m_HorizontalVirtualAxis.Update(-delta.x);
            if (moveHorizontalAction!= null)
            {
                moveHorizontalAction(delta.x);
            }
        }


        if (m_UseY)
        {
            m_VerticalVirtualAxis.Update(delta.y);
            if (moveVerticalAction != null)
            {
                moveVerticalAction(delta.y);
            }
        }
    }


    void CreateVirtualAxes()
    {
        // set axes to use
        m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
        m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

        // create new axes based on axes to use
        if (m_UseX)
        {
            // Any axis already registered under this name is unregistered first, so the new axis
            // can take the name.
            if (m_HorizontalVirtualAxis != null || CrossPlatformInputManager.AxisExists(horizontalAxisName))
                CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);

            m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        }

        if (m_UseY)
        {
            if (m_VerticalVirtualAxis != null || CrossPlatformInputManager.AxisExists(verticalAxisName))
                CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);

            m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        Vector3 newPos = Vector3.zero;

        if (m_UseX)
        {
            // Example: a 200-pixel drag to the right at sensitivity 0.5 gives 200 * 0.75 * 0.5 =
            // 75, which stays inside a range of 100. The int cast truncates toward zero.
            int delta = (int) ((data.position.x - m_StartPos.x) * (sensitivity + 0.25f) * 0.5f);
            delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
            newPos.x = delta;
        }

        if (m_UseY)
        {
            // Vertical drags are not scaled by sensitivity, so they reach the range limit one
            // pixel per unit.
            int delta = (int) (data.position.y - m_StartPos.y);
            delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
            newPos.y = delta;
        }

        selfTransform.position = m_StartPos + newPos;
        UpdateVirtualAxes(selfTransform.position);
    }

    public void OnPointerUp(PointerEventData data)
    {
        // Releasing returns the handle and reports zero on each used axis, so input stops when the
        // finger lifts.
        selfTransform.position = m_StartPos;
        UpdateVirtualAxes(m_StartPos);
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (endMoveAction != null)
        {
            endMoveAction();
        }
    }

    void OnDisable()
    {
        // remove the joysticks from the cross platform input
        if (m_UseX)
        {
            // m_UseX and m_UseY still hold the values from the last CreateVirtualAxes, so only the
            // axes that were created get removed.
            m_HorizontalVirtualAxis.Remove();
        }

        if (m_UseY)
        {
            m_VerticalVirtualAxis.Remove();
        }
    }
}
