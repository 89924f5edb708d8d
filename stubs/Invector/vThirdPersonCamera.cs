// Part of the stand-in for the Invector character-controller asset: the camera that follows the player.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonCamera : MonoBehaviour
    {
        static vThirdPersonCamera current;

        public Transform target;
        /// <summary>Where the camera stays from the target, in world axes.</summary>
        public Vector3 offset = new Vector3(0f, 3f, -5f);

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
            transform.position = target.position + offset;
            transform.LookAt(target.position + Vector3.up);
        }
    }
}
