// Part of the stand-in for the Invector character-controller asset: the camera that follows the player.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Invector.CharacterController
{
    public class vThirdPersonCamera : MonoBehaviour
    {
        static vThirdPersonCamera current;

        public Transform target;
        /// <summary>Where the camera stays from the target, in world axes, before it is turned.</summary>
        public Vector3 offset = new Vector3(0f, 3f, -5f);
        /// <summary>Degrees a second the camera turns around the target at full "Mouse X" (to the right) or "Mouse Y" (up, lowering it), tilted within the limits.</summary>
        const float TurnSpeed = 90f, MinTilt = -30f, MaxTilt = 40f;

        float mouseX;
        float mouseY;

        public static vThirdPersonCamera instance
        {
            get
            {
                if (current == null) current = FindObjectOfType<vThirdPersonCamera>();
                return current;
            }
        }

        void Awake()
        {
            if (current == null) current = this;
        }

        public void SetTarget(Transform newTarget)
        {
            target = newTarget;
        }

        void LateUpdate()
        {
            if (target == null) return;
            mouseX += CrossPlatformInputManager.GetAxis("Mouse X") * TurnSpeed * Time.deltaTime;
            mouseY = Mathf.Clamp(mouseY - CrossPlatformInputManager.GetAxis("Mouse Y") * TurnSpeed * Time.deltaTime, MinTilt, MaxTilt);
            transform.position = target.position + Quaternion.Euler(mouseY, mouseX, 0f) * offset;
            transform.LookAt(target.position + Vector3.up);
        }
    }
}
