// Part of the stand-in for the Invector character-controller asset: the player character.
using UnityEngine;

namespace Invector.CharacterController
{
    /// <summary>
    /// Claims the player and game-controller slots if they are free; each frame, unless dead,
    /// recovers health and stamina, then moves unless movement is locked, facing any lock-on
    /// target.
    /// </summary>
    public class vThirdPersonController : vThirdPersonMotor
    {
        /// <summary>The player character; the first one to wake, or whichever the game points here.</summary>
        public static vThirdPersonController instance;

        vLockOn lockOn;

        protected override void Awake()
        {
            base.Awake();
            if (instance == null) instance = this;
            vGameController game = vGameController.instance;
            if (game != null && game.currentController == null)
            {
                game.currentController = this;
                game.currentPlayer = gameObject;
            }
        }

        protected virtual void Update()
        {
            if (isDead)
            {
                isSprinting = false;
                return;
            }
            HealthRecovery();
            StaminaRecovery();
            if (lockMovement)
            {
                isSprinting = false;
                return;
            }
            if (lockOn == null) lockOn = GetComponent<vLockOn>();
            vThirdPersonCamera cam = vThirdPersonCamera.instance;
            UpdateMotor(Time.deltaTime, cam != null ? cam.transform : null, lockOn != null ? lockOn.currentTarget : null);
        }

        protected override void OnDeath()
        {
            base.OnDeath();
            input = Vector2.zero;
            isSprinting = false;
        }
    }
}
