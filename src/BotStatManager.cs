/*
 * Pushes per-bot balance values onto an Invector AI and steps its melee damage through a combo.
 * SetStats gets the sibling components, sets the new maximum health on the motor, its child health
 * bar and EnemyBot, then subscribes to each equipped melee weapon. Damages are truncated to ints
 * and held, with stamina costs, in two parallel per-punch tables indexed by currentPunch. Each hit
 * a weapon applies advances that index and rewrites damage and stamina on every subscribed weapon.
 * One second without a further hit sends the index back to the first punch. SetStats must run
 * before any hit, because it fills the tables that each hit reads.
 */
using System.Collections;
using System.Collections.Generic;
using Invector;
using UnityEngine;

public class BotStatManager : MonoBehaviour
{
    private vMeleeManager           botMeleeManager;
    private v_AIMotor               aiController;
    private EnemyBot                botController;

    /// <summary>
    /// Holds per-punch damage, one entry per combo step; for example, damages {10.7, 20.2} become
    /// {10, 20} by truncation.
    /// </summary>
    private int[]                   botDamages;
    private float[]                 staminaPunches;
    private int                     currentPunch;
    private List<vMeleeWeapon>      weapons = new List<vMeleeWeapon>();
    private Coroutine               pauseCoroutine;
    private YieldInstruction        pauseChecking = new WaitForSeconds(1);

    private void Awake()
    {
    }

    private void Init()
    {
        botMeleeManager = GetComponent<vMeleeManager>();
        aiController = GetComponent<v_AIMotor>();
        botController = GetComponent<EnemyBot>();
    }

    /// <summary>
    /// An empty damages or stamina array, or a maxHealth of zero or less, leaves the earlier values
    /// in place.
    /// </summary>
    public void SetStats(float maxHealth, float[] damages, float[] stamina)
    {
        Init();
        
        if (damages.Length > 0)
        {
            botDamages = new int[damages.Length];
            for (int i = 0; i < damages.Length; i++)
            {
                botDamages[i] = (int) damages[i];
            }
        }
        
        if (stamina.Length > 0)
        {
            staminaPunches = stamina;
        }

        if (maxHealth > 0)
        {
            // set health
            if (aiController != null)
            {
                float prevMaxHealth = aiController.maxHealth;
                float newPercet = maxHealth / prevMaxHealth;
                
                
                aiController.maxHealth = maxHealth;
                aiController.ChangeHealth((int) maxHealth);

                v_SpriteHealth healthBar = aiController.GetComponentInChildren<v_SpriteHealth>();
                if (healthBar)
                {
                    healthBar.SetBars(maxHealth);
                }
            }

            if (botController != null)
            {
                botController.SetStartHealthParameters(maxHealth);
            }
        }
        
        CheckWeaponAndStats();
    }
    
    public void CheckWeaponAndStats()
    {
        if (botMeleeManager != null)
        {
            if (botMeleeManager.rightWeapon != null)
            {
                weapons.Add(botMeleeManager.rightWeapon);
                // Subscribing here makes every hit this weapon applies call SetWeaponDamage.
                botMeleeManager.rightWeapon.ApplyDamageAction += SetWeaponDamage;
            }
            
            if (botMeleeManager.leftWeapon != null)
            {
                weapons.Add(botMeleeManager.leftWeapon);
                botMeleeManager.leftWeapon.ApplyDamageAction += SetWeaponDamage;
            }

            
            if (weapons.Count > 0)
            {
                SetDamageAndStamina();
            }
        }
    }

    private bool CheckMeleeType(vMeleeType type)
    {
        return type == vMeleeType.AttackAndDefense || type == vMeleeType.OnlyAttack;
    }

    private void SetWeaponDamage()
    {
        if (pauseCoroutine != null)
        {
            // Stopping the pending reset restarts the one-second window, so only a full second
            // without hits returns the combo to the first punch.
            StopCoroutine(pauseCoroutine);
        }
        
        // The index wraps, so with three damages successive hits use 0, 1, 2, 0.
        currentPunch++;
        if (currentPunch >= botDamages.Length)
        {
            currentPunch = 0;
        }

        SetDamageAndStamina();
        pauseCoroutine = StartCoroutine(CheckWeapon());
    }

    private IEnumerator CheckWeapon()
    {
        // pauseChecking is a single WaitForSeconds(1) instance that every restart reuses.
        yield return pauseChecking;
        currentPunch = 0;
        SetDamageAndStamina();
    }

    private void SetDamageAndStamina()
    {
        // Both weapons get the same step's values, and currentPunch must be a valid index into
        // both botDamages and staminaPunches.
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].damage.damageValue = botDamages[currentPunch];
            weapons[i].staminaCost = staminaPunches[currentPunch];   
        }
    }
}
