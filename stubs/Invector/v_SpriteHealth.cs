// Part of the stand-in for the Invector character-controller asset: an AI's health bar (it holds its values; nothing is drawn).
using Invector.CharacterController;
using UnityEngine;

namespace Invector
{
    /// <summary>Follows the health of the character it sits under, or the values it is given.</summary>
    public class v_SpriteHealth : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float currentHealth = 100f;

        vCharacter character;

        void Awake()
        {
            character = GetComponentInParent<vCharacter>();
            if (character != null)
            {
                SetParameters(character.maxHealth, character.currentHealth);
                character.onReceiveDamage.AddListener(OnReceiveDamage);
            }
        }

        void OnReceiveDamage(vDamage damage)
        {
            SetParameters(character.maxHealth, character.currentHealth);
        }

        /// <summary>A full bar of maxValue.</summary>
        public void SetBars(float maxValue)
        {
            SetParameters(maxValue, maxValue);
        }

        public void SetParameters(float maxValue, float currentValue)
        {
            maxHealth = maxValue;
            currentHealth = Mathf.Clamp(currentValue, 0f, maxValue);
        }

        public void Damage(float value)
        {
            currentHealth = Mathf.Max(0f, currentHealth - value);
        }
    }
}
