/*
 * Builds a snapshot of the player's weapon, stat levels, money and current health and energy
 * ratios as a name-to-string map for an analytics event. GetAllParams first refreshes every field
 * from whichever game singletons exist, then formats them. The constructor fills all fields with
 * -1 until the first refresh. Fields with no available source fall back to 0 or -1.
 */
using System.Collections.Generic;
using UnityEngine;
using Invector;
using Invector.CharacterController;

namespace AnalyticsPack
{
    public class EventsEscape : IEngineParams
    {
        public int select_weapon;
        public float health;
        public float strength;
        public float speed;
        public float energy;
        public int money;
        public float current_health;
        public float current_energy;

        public EventsEscape()
        {
            SetAllParams(-1, -1, -1, -1, -1, -1, -1, -1);
        }

        public void SetAllParams(int select_weapon, float health, float strength, float speed, float energy, int money, float current_health, float current_energy)
        {
            this.select_weapon = select_weapon;
            this.health = health;
            this.strength = strength;
            this.speed = speed;
            this.energy = energy;
            this.money = money;
            this.current_health = current_health;
            this.current_energy = current_energy;
        }

        public Dictionary<string, string> GetAllParams()
        {
            // Every field is rewritten here, so values passed to SetAllParams are replaced before
            // they are formatted.
            UpdateAllParams();

            Dictionary<string, string> param = new Dictionary<string, string>();

            param.Add("select_weapon", select_weapon.ToString());
            // Floats are formatted with two decimals, so 0.7 becomes "0.70".
            param.Add("health", health.ToString("0.00"));
            param.Add("strength", strength.ToString("0.00"));
            param.Add("speed", speed.ToString("0.00"));
            // The energy field is reported under the key "endurance".
            param.Add("endurance", energy.ToString("0.00"));
            param.Add("money", money.ToString());
            param.Add("current_health", current_health.ToString("0.00"));
            param.Add("current_energy", current_energy.ToString("0.00"));

            return param;
        }

        private void UpdateAllParams()
        {
            vThirdPersonController controller = null;
            if (vGameController.instance && vGameController.instance.currentController)
            {
                controller = vGameController.instance.currentController;
            }

            // The saved current hero's weapon takes priority, then WeaponController's current
            // weapon, otherwise 0.
            select_weapon = 0;
            if (SaveManager.Instance && SaveManager.Instance.saveCell.Heroes.Length > 0)
            {
                select_weapon = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon;
            }
            else if (WeaponController.Instance)
            {
                select_weapon = WeaponController.Instance.CurrentWeapon;
            }

            // Nothing below assigns strength or speed, so they stay -1.
            strength = speed = health = energy = -1;
            if (PlayerController.Instance)
            {
                // Levels are scaled by 0.1, so level 7 reports as 0.70.
                health = PlayerController.Instance.currentHealthLevel * 0.1f;
                energy = PlayerController.Instance.currentEnduranceLevel * 0.1f;
            }
            else if (SaveManager.Instance && SaveManager.Instance.saveCell.Heroes.Length > 0)
            {
                // Stats are matched by exact name, and a stat missing from the list leaves its
                // field at -1.
                foreach (CharacteristicData stat in SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].stats)
                {
                    if (stat.name.Equals("HEALTH"))
                    {
                        health = stat.level * 0.1f;
                    }
                    else if (stat.name.Equals("ENDURANCE"))
                    {
                        energy = stat.level * 0.1f;
                    }
                }
            }

            money = MoneyController.Instance == null ? 0 : MoneyController.Instance.Money;

            if (controller)
            {
                // This is the ratio of current to maximum, so 50 of 200 health gives 0.25.
                current_health = controller.currentHealth / controller.maxHealth;
                current_energy = controller.currentStamina / controller.maxStamina;
            }
            else
            {
                // -1 marks that no active controller was found.
                current_health = current_energy = -1;
            }
        }
    }
}
