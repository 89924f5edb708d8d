// Stand-in for Unity Standard Assets' CrossPlatformInput: the on-screen movement stick that feeds two virtual axes.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// A drag moves the handle up to MovementRange from where it started and sets the axes to the
    /// handle's offset divided by MovementRange (right and up positive); letting go recentres it
    /// and zeroes them. The drag is scaled by 0.5 + sensitivity, so the default 0.5 maps it one
    /// to one, 0 halves it and 1 makes it one and a half times as long.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption
        {
            Both,
            OnlyHorizontal,
            OnlyVertical
        }

        public int MovementRange = 100;
        public AxisOption axesToUse = AxisOption.Both;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";
        [HideInInspector] public float sensitivity = 0.5f;

        Vector3 startPos;
        bool started;
        bool useX;
        bool useY;
        CrossPlatformInputManager.VirtualAxis horizontalAxis;
        CrossPlatformInputManager.VirtualAxis verticalAxis;

        void OnEnable()
        {
            useX = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal;
            useY = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical;

            if (useX)
                horizontalAxis = Register(horizontalAxisName);
            if (useY)
                verticalAxis = Register(verticalAxisName);
        }

        void Start()
        {
            StartPosition();
        }

        static CrossPlatformInputManager.VirtualAxis Register(string name)
        {
            if (CrossPlatformInputManager.AxisExists(name))
                CrossPlatformInputManager.UnRegisterVirtualAxis(name);
            var axis = new CrossPlatformInputManager.VirtualAxis(name);
            CrossPlatformInputManager.RegisterVirtualAxis(axis);
            return axis;
        }

        Vector3 StartPosition()
        {
            if (!started)
            {
                startPos = transform.position;
                started = true;
            }
            return startPos;
        }

        void SetAxes(float x, float y)
        {
            if (useX && horizontalAxis != null)
                horizontalAxis.Update(x / MovementRange);
            if (useY && verticalAxis != null)
                verticalAxis.Update(y / MovementRange);
        }

        public void OnDrag(PointerEventData data)
        {
            Vector3 start = StartPosition();
            float scale = 0.5f + sensitivity;
            float x = 0f;
            float y = 0f;

            if (useX)
                x = Mathf.Clamp((data.position.x - start.x) * scale, -MovementRange, MovementRange);
            if (useY)
                y = Mathf.Clamp((data.position.y - start.y) * scale, -MovementRange, MovementRange);

            transform.position = new Vector3(start.x + x, start.y + y, start.z);
            SetAxes(x, y);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.position = StartPosition();
            SetAxes(0f, 0f);
        }

        public void OnPointerDown(PointerEventData data)
        {
        }

        void OnDisable()
        {
            if (horizontalAxis != null)
                horizontalAxis.Remove();
            if (verticalAxis != null)
                verticalAxis.Remove();
            horizontalAxis = null;
            verticalAxis = null;
        }
    }
}
