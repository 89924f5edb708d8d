using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This script must be attached to the root of Mobile Controls Prefab
/// </summary>
public class AdditionalControls : MonoBehaviour
{                                                                      
    #region variables

    ControlsButton forwardButton;
    ControlsButton backwardButton;
    public ControlsButton sprintButton;
    public ControlsOption controlsToUse;
    public float axisValue;

    /// <summary>
    /// Name of virtual axis
    /// </summary>
    public string axisName = "Forward";
    private bool m_UseForward, m_UseBackward;
    private CrossPlatformInputManager.VirtualAxis m_ForwardVirtualAxis;
    #endregion


    #region lifecycle methods

    void OnEnable()
    {
        // Inactive children too: an unused direction's button was hidden by the last enable.
        var buttons = GetComponentsInChildren<ControlsButton>(true);
        // First throws unless a child ControlsButton with forward set exists, and likewise one
        // without it.
        forwardButton = buttons.First(o => o.forward);
        backwardButton = buttons.First(o => !o.forward);

        CreateVirtualAxis();
    }

    void UpdateVirtualAxis(float value)
    {
        if (m_ForwardVirtualAxis != null)
        {
            CrossPlatformInputManager.SetAxis(m_ForwardVirtualAxis.name, value);
        }
    }

    void CreateVirtualAxis()
    {

        // set axis to use
        m_UseForward = false;
        m_UseBackward = false;
        // Both turns on each direction, and the button of an unused direction is hidden below.
        if (controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyForward)
            m_UseForward = true;
        if (controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyBackward)
            m_UseBackward = true;

        // create new axis and register it
        if (CrossPlatformInputManager.AxisExists(axisName))
        {
            CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        }

        if (m_ForwardVirtualAxis != null)
        {
            m_ForwardVirtualAxis.Remove();
        }

        m_ForwardVirtualAxis = new CrossPlatformInputManager.VirtualAxis(axisName);
        CrossPlatformInputManager.RegisterVirtualAxis(m_ForwardVirtualAxis);
        // Enable and Disable Buttons
        forwardButton.gameObject.SetActive(m_UseForward);
        backwardButton.gameObject.SetActive(m_UseBackward);

        if (m_UseForward)
        {
            forwardButton.PointerDown += CheckButton;
            // Enter and Exit let a held finger slide onto or off a button and still change the
            // axis.
            forwardButton.PointerEnter += CheckButton;
            forwardButton.PointerExit += UncheckButton;
            forwardButton.PointerUp += UncheckButton;

            // Sprint also drives this axis, and only when forward is in use.
            if (sprintButton)
            {
                sprintButton.PointerDown += CheckButton;
                sprintButton.PointerUp += UncheckButton;
            }
        }

        if (m_UseBackward)
        {
            backwardButton.PointerDown += CheckButton;
            backwardButton.PointerEnter += CheckButton;
            backwardButton.PointerExit += UncheckButton;
            backwardButton.PointerUp += UncheckButton;
        }
    }

    void OnDisable()
    {
        // remove the joysticks from the cross platform input
        m_ForwardVirtualAxis.Remove();
        CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        m_ForwardVirtualAxis = null;
        // The button handlers go too; the next enable adds them again.
        foreach (var button in new[] { forwardButton, backwardButton, sprintButton })
        {
            if (!button) continue;
            button.PointerDown -= CheckButton;
            button.PointerEnter -= CheckButton;
            button.PointerExit -= UncheckButton;
            button.PointerUp -= UncheckButton;
        }
    }
    #endregion

    #region methods of controlling

    void UncheckButton(PointerEventData data, ControlsButton button)
    {
        // Releasing one button while the other is still held gives the held one's direction, and
        // every other release gives 0.
        bool backwardHeld = button.forward && backwardButton.active;
        bool forwardHeld = !button.forward && forwardButton.active;
        if (backwardHeld || forwardHeld)
            UpdateVirtualAxis(button.forward ? -1 : 1);
        else
            UpdateVirtualAxis(0);
    }

    void CheckButton(PointerEventData data, ControlsButton button)
    {
        // A button flagged forward sets 1, any other sets -1.
        UpdateVirtualAxis(button.forward ? 1 : -1);
    }

    void Update()
    {
        // Mirrors the axis value each frame, whatever last set it under this name.
        axisValue = CrossPlatformInputManager.GetAxis(axisName);
    }
    #endregion

    #region properties
    public enum ControlsOption { Both, OnlyForward, OnlyBackward }
    #endregion


}
