/*
 * Sets the hero's melee damage and stamina cost for each punch of a combo, and rescales health and
 * stamina when their maximums change. Awake takes the saved weapon index, keys the PlayerWeapon
 * components by array position and calls SetWeapon. SetWeapon shows that weapon, hands its melee
 * pieces to the melee manager and subscribes SetWeaponDamage to their ApplyDamageAction. Each such
 * call moves currentPunch through the per-punch tables filled by SetStats and writes the matching
 * values onto the weapons. A one-second coroutine returns the combo to the first punch when no
 * further call arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;

///<summary>
///Меняет урон и выносливость во время удара от ударов в текущей анимации, ставит соответствующие параметры
///</summary>
public class PlayerStatManager : MonoBehaviour
{
    public vMeleeManager playerMeleeManager;
    public vThirdPersonController playerThirdPersonController;
    /// <summary>
    /// Index into botDamages and staminaPunches; it wraps to 0 past the end and CheckWeapon resets
    /// it to 0.
    /// </summary>
    private int currentPunch = 0;
    /// <summary>
    /// Handle of the pending reset coroutine, stopped and restarted on every strike so only the
    /// latest one can reset the combo.
    /// </summary>
    private Coroutine pauseCoroutine = null;
    /// <summary>
    /// If left empty in the inspector, Awake fills it from the controller's children, inactive ones
    /// included; array position becomes the weapon ID.
    /// </summary>
    public PlayerWeapon[] playerWeapons;
    private int currentWeaponID;
    /// <summary>
    /// Maps array index to weapon; SetWeapon ignores any ID not present here.
    /// </summary>
    private Dictionary<int, PlayerWeapon> playerWeaponDictionary = new Dictionary<int, PlayerWeapon>();
    /// <summary>
    /// Per-punch damage, stored as whole numbers because SetStats adds the bonus and truncates.
    /// </summary>
    private List<int> botDamages = new List<int>();
    private List<float> staminaPunches = new List<float>();
    /// <summary>
    /// Weapons whose damage and stamina cost SetDamageAndStamina rewrites; SetCurrentWeaponStats
    /// adds to it.
    /// </summary>
    private List<vMeleeWeapon> weapons = new List<vMeleeWeapon>();
    /// <summary>
    /// One cached one-second wait reused by CheckWeapon, so a strike does not create a new wait
    /// object.
    /// </summary>
    private YieldInstruction pauseChecking = new WaitForSeconds(1.0f);

    void Awake()
    {
        // With no save, currentWeaponID stays 0, the first weapon.
        if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
        {
            currentWeaponID = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon;
        }

        if (playerMeleeManager == null)
        {
            playerMeleeManager = GetComponentInChildren<vMeleeManager>();
        }

        // A controller registered with the game controller takes precedence over one on this
        // object.
        if (vGameController.instance && vGameController.instance.currentController)
        {
            playerThirdPersonController = vGameController.instance.currentController;
        }
        else
        {
            playerThirdPersonController = GetComponent<vThirdPersonController>();
        }

        if (playerThirdPersonController == null)
        {
            // Without a controller no weapons are gathered or selected.
            return;
        }

        if (playerWeapons.Length == 0)
        {
            playerWeapons = playerThirdPersonController.GetComponentsInChildren<PlayerWeapon>(true);
        }

        if (playerWeapons.Length > 0)
        {
            if (playerWeaponDictionary.Count > 0)
            {
                playerWeaponDictionary.Clear();
            }

            for (int i = 0; i < playerWeapons.Length; i++)
            {
                // Key equals array index, so weapon IDs in the save must follow the order of
                // playerWeapons.
                playerWeaponDictionary.Add(i, playerWeapons[i]);
            }

            // On this first call currentWeaponID already equals the argument, so SetWeapon turns
            // nothing off.
            SetWeapon(currentWeaponID);
        }
    }

    public void SetWeapon(int weaponID)
    {
        if (playerWeaponDictionary.ContainsKey(weaponID))
        {
            // Only the previous weapon is switched off; selecting the current ID again just
            // activates it again.
            if (currentWeaponID != weaponID && playerWeaponDictionary.ContainsKey(currentWeaponID))
            {
                playerWeaponDictionary[currentWeaponID].SetWeaponActive(false);
            }

            currentWeaponID = weaponID;

            playerWeaponDictionary[weaponID].SetWeaponActive(true);

            if (SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                SaveManager.Instance.SetCurrentWeapon(currentWeaponID);
            }

            if (playerMeleeManager != null)
            {
                // Unsubscribing the old pieces first keeps a hit from a piece no longer in hand
                // from advancing the combo, and keeps the resubscription below from doubling the
                // handler.
                if (playerMeleeManager.rightWeapon != null)
                {
                    playerMeleeManager.rightWeapon.ApplyDamageAction -= SetWeaponDamage;
                }
                if (playerMeleeManager.leftWeapon != null)
                {
                    playerMeleeManager.leftWeapon.ApplyDamageAction -= SetWeaponDamage;
                }

                // With no melee pieces the manager keeps its current weapons, and those get
                // resubscribed below.
                if (playerWeaponDictionary[weaponID].meleeWeapon.Length > 0)
                {
                    playerMeleeManager.SetRightWeapon(playerWeaponDictionary[weaponID].meleeWeapon[0]);

                    if (playerWeaponDictionary[weaponID].meleeWeapon.Length > 1)
                    {
                        playerMeleeManager.SetLeftWeapon(playerWeaponDictionary[weaponID].meleeWeapon[1]);
                    }
                    else
                    {
                        // A single-piece weapon clears the left slot so an earlier left piece is
                        // not kept.
                        playerMeleeManager.leftWeapon = null;
                    }
                }
                SetCurrentWeaponStats();
            }
        }
    }

    public void SetCurrentWeaponStats()
    {
        if (playerMeleeManager != null)
        {
            // Only weapons of the two attacking melee types receive per-punch stats; other types
            // are left alone.
            if (playerMeleeManager.rightWeapon != null && CheckMeleeType(playerMeleeManager.rightWeapon.meleeType))
            {
                weapons.Add(playerMeleeManager.rightWeapon);
                playerMeleeManager.rightWeapon.ApplyDamageAction += SetWeaponDamage;
            }
            if (playerMeleeManager.leftWeapon != null && CheckMeleeType(playerMeleeManager.leftWeapon.meleeType))
            {
                weapons.Add(playerMeleeManager.leftWeapon);
                playerMeleeManager.leftWeapon.ApplyDamageAction += SetWeaponDamage;
            }

            if (weapons.Count > 0)
            {
                SetDamageAndStamina();
            }            
        }
    }

    /// <summary>
    /// Moves the combo on by one punch: with three damage entries currentPunch becomes 1, then 2,
    /// and the third call wraps it to 0.
    /// </summary>
    private void SetWeaponDamage()
    {
        if (pauseCoroutine != null)
        {
            StopCoroutine(pauseCoroutine);
        }

        currentPunch++;
        // With an empty damage table the count is 0, so currentPunch stays 0.
        if (currentPunch >= botDamages.Count)
        {
            currentPunch = 0;
        }

        SetDamageAndStamina();
        // Restarting the timer means the reset happens one second after the latest strike, not the
        // first.
        pauseCoroutine = StartCoroutine(CheckWeapon());
    }

    public float GetWeaponDamage()
    {
        return 0f;
    }

    /// <summary>
    /// Returns the weapons to the first punch's values once the pause has passed without a new
    /// strike.
    /// </summary>
    private IEnumerator CheckWeapon()
    {
        yield return pauseChecking;

        currentPunch = 0;
        SetDamageAndStamina();
    }

    private void SetDamageAndStamina()
    {
        int weaponListCount = weapons.Count;
        if (weaponListCount > 0)
        {
            for (int i = 0; i < weaponListCount; i++)
            {
                // A table shorter than currentPunch falls back to damage 1 and stamina cost 5.
                weapons[i].damage.damageValue = (currentPunch < botDamages.Count) ? botDamages[currentPunch] : 1;
                weapons[i].staminaCost = (currentPunch < staminaPunches.Count) ? staminaPunches[currentPunch] : 5;
            }
        }
        else
        {
            // With no tracked weapons, the manager's default damage and stamina cost take the
            // punch values.
            playerMeleeManager.defaultDamage.damageValue = botDamages[currentPunch];
            playerMeleeManager.defaultStaminaCost = staminaPunches[currentPunch];
        }
    }

    /// <summary>
    /// Rewrites each table in place: existing entries are overwritten, extra ones appended and
    /// surplus ones removed, so each list ends the length of its array. Example: damages {10.6, 20}
    /// with bonus 1 give {11, 21}, since each sum is truncated to int. An empty array leaves its
    /// table unchanged.
    /// </summary>
    public void SetStats(float[] damagesArray, float[] staminaArray, float damageBonus = 0.0f)
    {
        if (damagesArray.Length > 0)
        {
            int oldDamagesArrayLenth = botDamages.Count;
            for (int i = 0; i < damagesArray.Length; i++)
            {
                if (i < oldDamagesArrayLenth)
                {
                    botDamages[i] = (int)(damagesArray[i] + damageBonus);
                }
                else
                {
                    botDamages.Add((int)(damagesArray[i] + damageBonus));
                }
            }
            if (oldDamagesArrayLenth > damagesArray.Length)
            {
                botDamages.RemoveRange(damagesArray.Length, oldDamagesArrayLenth - damagesArray.Length);
            }
        }

        if (staminaArray.Length > 0)
        {
            int oldStaminaArrayLenth = staminaPunches.Count;
            for (int i = 0; i < staminaArray.Length; i++)
            {
                if (i < oldStaminaArrayLenth)
                {
                    staminaPunches[i] = staminaArray[i];
                }
                else
                {
                    staminaPunches.Add((staminaArray[i]));
                }
            }
            if (oldStaminaArrayLenth > staminaArray.Length)
            {
                staminaPunches.RemoveRange(staminaArray.Length, oldStaminaArrayLenth - staminaArray.Length);
            }
        }

        // currentPunch is not reset here; if the tables shrank, the fallbacks in
        // SetDamageAndStamina cover an index past the end.
        if (weapons.Count > 0)
        {
            SetDamageAndStamina();
        }
    }

    /// <summary>
    /// Scales current health by the same ratio as the maximum to keep the health fraction: max 100
    /// with 50 current, new max 200 gives ratio 2 and current 100. Zero or negative values are
    /// ignored.
    /// </summary>
    public void SetHealth(float maxHealth)
    {
        if (playerThirdPersonController != null && maxHealth > 0)
        {
            float healthRatio = maxHealth / playerThirdPersonController.maxHealth;

            playerThirdPersonController.maxHealth = maxHealth;
            playerThirdPersonController.currentHealth *= healthRatio;
        }
    }

    /// <summary>
    /// Same proportional rescale as SetHealth, applied to stamina.
    /// </summary>
    public void SetStamina(float maxStamina)
    {
        if (playerThirdPersonController != null && maxStamina > 0)
        {
            float staminaRatio = maxStamina / playerThirdPersonController.maxStamina;

            playerThirdPersonController.maxStamina = maxStamina;
            playerThirdPersonController.currentStamina *= staminaRatio;
        }
    }

    private bool CheckMeleeType(vMeleeType type)
    {
        return (type == vMeleeType.AttackAndDefense || type == vMeleeType.OnlyAttack);
    }
}
