// Part of the stand-in for the Invector character-controller asset: the player's stamina and movement.
using System;
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonMotor : vCharacter
    {
        [Serializable]
        public class vMovementSpeed
        {
            public float walkSpeed = 2f;
            public float runningSpeed = 4f;
            public float sprintSpeed = 6f;
            public float rotationSpeed = 10f;
        }

        /// <summary>Speeds while moving freely, and while strafing around a locked-on target.</summary>
        public vMovementSpeed freeSpeed = new vMovementSpeed();
        public vMovementSpeed strafeSpeed = new vMovementSpeed { walkSpeed = 1.5f, runningSpeed = 3f, sprintSpeed = 4f };

        public float maxStamina = 200f;
        [SerializeField] protected float stamina = 200f;
        /// <summary>Stamina won back per second, staminaRecoveryDelay seconds after it was last spent.</summary>
        public float staminaRecoveryinUnits = 10f;
        public float staminaRecoveryDelay = 1f;
        public float sprintStamina = 30f;
        public float rollStamina = 25f;
        public float rollSpeed = 6f;
        public float rollDuration = 0.5f;

        /// <summary>The stick, x sideways and y forward, each -1..1; set by the input each frame.</summary>
        [HideInInspector] public Vector2 input;
        [HideInInspector] public bool isSprinting;
        [HideInInspector] public bool isStrafing;
        public bool isRolling { get; protected set; }

        protected float lastStaminaUse = float.NegativeInfinity;
        protected float rollEnd;

        /// <summary>Kept between 0 and maxStamina.</summary>
        public float currentStamina
        {
            get { return stamina; }
            set { stamina = Mathf.Clamp(value, 0f, maxStamina); }
        }

        protected override void Awake()
        {
            base.Awake();
            stamina = maxStamina;
        }

        /// <summary>Sets the stamina to value, within 0 and maxStamina.</summary>
        public void ChangeStamina(int value)
        {
            currentStamina = value;
        }

        /// <summary>Sets the maximum stamina to value; the stamina is cut down to a lower maximum.</summary>
        public void ChangeMaxStamina(int value)
        {
            maxStamina = Mathf.Max(0f, value);
            if (stamina > maxStamina) stamina = maxStamina;
        }

        /// <summary>Spends stamina; recovery waits staminaRecoveryDelay from now.</summary>
        public void ReduceStamina(float value)
        {
            currentStamina = stamina - value;
            lastStaminaUse = Time.time;
        }

        protected void StaminaRecovery()
        {
            if (stamina >= maxStamina || Time.time - lastStaminaUse < staminaRecoveryDelay) return;
            currentStamina = stamina + staminaRecoveryinUnits * Time.deltaTime;
        }

        /// <summary>Rolls forward for rollDuration when the stamina covers rollStamina.</summary>
        public void Roll()
        {
            if (isDead || lockMovement || isRolling || stamina < rollStamina) return;
            ReduceStamina(rollStamina);
            isRolling = true;
            rollEnd = Time.time + rollDuration;
        }

        /// <summary>
        /// Moves the transform by the input: under half the stick walks, beyond it runs, sprinting
        /// runs at sprintSpeed and spends sprintStamina a second. The input is taken relative to
        /// the camera's heading when there is one. Free movement turns toward where it goes;
        /// strafing keeps facing lookTarget.
        /// </summary>
        protected void UpdateMotor(float dt, Transform cameraTransform, Transform lookTarget)
        {
            isStrafing = lookTarget != null;
            vMovementSpeed speeds = isStrafing ? strafeSpeed : freeSpeed;

            if (isRolling)
            {
                if (Time.time >= rollEnd) isRolling = false;
                else transform.position += Flat(transform.forward).normalized * rollSpeed * dt;
            }

            Vector3 move = new Vector3(input.x, 0f, input.y);
            float amount = Mathf.Clamp01(move.magnitude);
            if (cameraTransform != null)
            {
                Vector3 forward = Flat(cameraTransform.forward);
                if (forward.sqrMagnitude > 0f) move = Quaternion.LookRotation(forward) * move;
            }
            if (isSprinting && (amount <= 0f || stamina <= 0f)) isSprinting = false;

            if (amount > 0f && !isRolling)
            {
                float speed = isSprinting ? speeds.sprintSpeed : amount > 0.5f ? speeds.runningSpeed : speeds.walkSpeed;
                transform.position += move.normalized * speed * dt;
                if (isSprinting) ReduceStamina(sprintStamina * dt);
            }

            Vector3 face = isStrafing ? Flat(lookTarget.position - transform.position) : move;
            if (face.sqrMagnitude > 0.0001f && (isStrafing || amount > 0f))
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(face), speeds.rotationSpeed * dt);
        }

        protected static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }
    }
}
