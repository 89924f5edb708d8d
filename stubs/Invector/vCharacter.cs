// Part of the stand-in for the Invector character-controller asset: health, damage, death and sitting.
using Invector;
using UnityEngine;
using UnityEngine.Events;

namespace Invector.CharacterController
{
    public class vCharacter : MonoBehaviour
    {
        public float maxHealth = 100f;
        [SerializeField] protected float health = 100f;
        /// <summary>Health won back per second once healthRecoveryDelay has passed since the last damage.</summary>
        public float healthRecovery = 0f;
        public float healthRecoveryDelay = 0f;

        public vOnDeadEvent onDead = new vOnDeadEvent();
        public vOnReceiveDamage onReceiveDamage = new vOnReceiveDamage();
        public UnityEvent onStandUp = new UnityEvent();

        [HideInInspector] public bool lockMovement;
        [HideInInspector] public bool ragdolled;

        protected float lastDamageTime = float.NegativeInfinity;

        public bool isDead { get; protected set; }
        public bool isSitting { get; protected set; }
        public Transform GetTransform { get { return transform; } }

        /// <summary>Kept between 0 and maxHealth; setting it to 0 kills the character.</summary>
        public float currentHealth
        {
            get { return health; }
            set
            {
                health = Mathf.Clamp(value, 0f, maxHealth);
                CheckDeath();
            }
        }

        protected virtual void Awake()
        {
            health = maxHealth;
        }

        /// <summary>Adds value (negative to take) to the health, within 0 and maxHealth. The dead gain nothing.</summary>
        public virtual void ChangeHealth(int value)
        {
            if (isDead) return;
            currentHealth = health + value;
        }

        /// <summary>Adds value to the maximum health; the health is cut down to a lower maximum.</summary>
        public virtual void ChangeMaxHealth(int value)
        {
            maxHealth = Mathf.Max(1f, maxHealth + value);
            if (health > maxHealth) health = maxHealth;
        }

        /// <summary>Lowers the health by the damage, raises onReceiveDamage, and at 0 the character dies.</summary>
        public virtual void TakeDamage(vDamage damage, bool hitReaction = true)
        {
            if (damage == null || isDead) return;
            health = Mathf.Max(0f, health - damage.damageValue);
            lastDamageTime = Time.time;
            onReceiveDamage.Invoke(damage);
            CheckDeath();
        }

        protected void CheckDeath()
        {
            if (isDead || health > 0f) return;
            isDead = true;
            OnDeath();
            onDead.Invoke(gameObject);
        }

        /// <summary>Runs once at death, before onDead is raised.</summary>
        protected virtual void OnDeath()
        {
            lockMovement = true;
        }

        /// <summary>Called each step by the motors: wins back health as healthRecovery says.</summary>
        protected void HealthRecovery()
        {
            if (isDead || healthRecovery <= 0f || health >= maxHealth) return;
            if (Time.time - lastDamageTime < healthRecoveryDelay) return;
            health = Mathf.Min(maxHealth, health + healthRecovery * Time.deltaTime);
        }

        /// <summary>Sits the character where it stands: it does not move until StandUp.</summary>
        public virtual void SitDown()
        {
            if (isDead) return;
            isSitting = true;
            lockMovement = true;
        }

        /// <summary>Gets a sitting character up and raises onStandUp.</summary>
        public virtual void StandUp()
        {
            if (!isSitting) return;
            isSitting = false;
            if (!isDead) lockMovement = false;
            onStandUp.Invoke();
        }
    }
}
