// Part of the stand-in for the Invector character-controller asset: the player's controls for moving and fighting.
using System.Collections;
using Invector.EventSystems;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Invector.CharacterController
{
    /// <summary>
    /// Reads the virtual controls each frame: the stick (and the forward axis) moves the character, the attack button
    /// swings the weapons (if the stamina covers the cost), block is held, sprint is held, roll
    /// is pressed. It is the player's fighter: hits reach the character through it.
    /// </summary>
    public class vMeleeCombatInput : MonoBehaviour, vIMeleeFighter
    {
        public string horizontalInput = "Horizontal";
        public string verticalInput = "Vertical";
        /// <summary>The forward and back buttons' axis, moving forward beside the stick's vertical.</summary>
        public string forwardInput = "Forward";
        public string attackInput = "Attack";
        public string blockInput = "Block";
        public string sprintInput = "Sprint";
        public string rollInput = "Roll";
        /// <summary>How long the weapons deal damage after the attack button.</summary>
        public float attackDuration = 0.5f;

        vThirdPersonController controller;
        vMeleeManager meleeManager;
        Coroutine attackRoutine;

        public bool isBlocking { get; private set; }
        public bool isAttacking { get; private set; }
        public vCharacter character { get { return controller; } }

        void Awake()
        {
            controller = GetComponent<vThirdPersonController>();
            meleeManager = GetComponent<vMeleeManager>();
        }

        void OnDisable()
        {
            if (isAttacking) SetAttack(false);
        }

        void Update()
        {
            if (controller == null) return;
            if (controller.isDead)
            {
                isBlocking = false;
                return;
            }
            controller.input = new Vector2(CrossPlatformInputManager.GetAxis(horizontalInput),
                Mathf.Clamp(CrossPlatformInputManager.GetAxis(verticalInput) + CrossPlatformInputManager.GetAxis(forwardInput), -1f, 1f));
            controller.isSprinting = CrossPlatformInputManager.GetButton(sprintInput) && controller.currentStamina > 0f && !isAttacking;
            isBlocking = CrossPlatformInputManager.GetButton(blockInput) && meleeManager != null && !isAttacking;
            if (CrossPlatformInputManager.GetButtonDown(attackInput)) Attack();
            if (CrossPlatformInputManager.GetButtonDown(rollInput)) controller.Roll();
        }

        /// <summary>Swings once, spending the weapon's stamina cost, unless already swinging or short of stamina.</summary>
        void Attack()
        {
            if (meleeManager == null || isAttacking || controller.lockMovement || controller.isRolling) return;
            float cost = meleeManager.GetAttackStaminaCost();
            if (controller.currentStamina < cost) return;
            controller.ReduceStamina(cost);
            attackRoutine = StartCoroutine(AttackRoutine());
        }

        IEnumerator AttackRoutine()
        {
            SetAttack(true);
            yield return new WaitForSeconds(attackDuration);
            SetAttack(false);
        }

        void SetAttack(bool on)
        {
            isAttacking = on;
            if (meleeManager != null) meleeManager.SetActiveAttack(on);
        }

        public void OnRecoil(int recoilID)
        {
            if (attackRoutine != null) StopCoroutine(attackRoutine);
            attackRoutine = null;
            SetAttack(false);
        }

        /// <summary>A block against an attacker in front takes the weapon's defense rate off the damage.</summary>
        public void OnReceiveAttack(vDamage damage, vIMeleeFighter attacker)
        {
            if (controller == null || damage == null) return;
            bool blocked = false;
            if (!damage.ignoreDefense && isBlocking && meleeManager != null)
            {
                Vector3 from = attacker != null ? attacker.transform.position : damage.hitPosition;
                if (meleeManager.CanBlockAttack(from))
                {
                    blocked = true;
                    damage.ReduceDamage(meleeManager.GetDefenseRate());
                    if (attacker != null && meleeManager.CanBreakAttack()) attacker.OnRecoil(meleeManager.GetDefenseRecoilID());
                    meleeManager.OnDefense();
                }
            }
            controller.TakeDamage(damage, !blocked);
        }
    }
}
