/*
 * Keeps the hero's consumable counts, mainly health potions, in step between an in-memory
 * dictionary, the save's Consumables list and the SetHealthPotion UI callback. Awake loads the
 * potion count from the first save consumable whose ability contains "HEALTH". It also indexes the
 * use and pickup particle effects by PrizeType, and Start then reports an empty count. AddBonus,
 * SetBonus and SetBonusToZero change the count and notify the UI; where they touch the save, they
 * write it back with SaveData. UseHealthPotion heals the current player, lowers both copies of the
 * count and plays the use effect on the hero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System;
using Invector.CharacterController;
using Invector;
using System.Collections.Generic;

public class BonusCounter : MonoBehaviour
{
    #region UI INTERFACE
    public GameIntreface Interface;
    public Action<int> SetHealthPotion;
    #endregion UI INTERFACE

    /// <summary>
    /// Assigned in Awake, so when several instances exist the last one to wake is the one returned.
    /// </summary>
    public static BonusCounter Instance { get; private set; }
    public List<BonusEffect> BonusEffectList;
    public List<BonusEffect> AddsEffectList;

    private Dictionary<string, int> bonusesByNameDictionary = new Dictionary<string, int>();
    /// <summary>
    /// After Awake only HEALTH_POTION has an entry. SetBonus and SetBonusToZero add other keys by
    /// assignment, while the increments and reads in AddBonus and UseBonus need the key to exist
    /// already.
    /// </summary>
    private Dictionary<PrizeType, int> bonusesDictionary = new Dictionary<PrizeType, int>();
    /// <summary>
    /// Use effects by type, filled from BonusEffectList; Dictionary.Add throws on a repeated key,
    /// so each type may appear there only once.
    /// </summary>
    private Dictionary<PrizeType, BonusEffect> effectsDictionary = new Dictionary<PrizeType, BonusEffect>();
    /// <summary>
    /// Pickup effects by type, filled from AddsEffectList under the same one-entry-per-type rule.
    /// </summary>
    private Dictionary<PrizeType, BonusEffect> takeBonusDictionary = new Dictionary<PrizeType, BonusEffect>();
    /// <summary>
    /// Local offset of a use effect on the hero: half a unit above its origin.
    /// </summary>
    private Vector3 shiftVector = Vector3.up * 0.5f;
    private Transform selfTransform;

    #region MONO BEHAVIOUR METHODS

    private void Awake()
    {
        Instance = this;

        // Subscribed before the save is read, so the Invoke during loading below already reaches
        // the UI.
        if(Interface != null) SetHealthPotion += Interface.SetHealthPotion;

        selfTransform = transform;

        // Only HEALTH_POTION is given an entry here; every other prize type is skipped.
        foreach (PrizeType prizeType in Enum.GetValues(typeof(PrizeType)))
        {
            if(prizeType == PrizeType.HEALTH_POTION)
            {
                // With a save present but no consumable whose ability contains "HEALTH", the entry
                // starts at 0 below and Start reports it.
                if (SaveManager.Instance && SaveManager.Instance.saveCell != null)
                {
                    foreach (var item in SaveManager.Instance.saveCell.Consumables)
                    {
                        if(item.ability.Contains("HEALTH"))
                        {
                            // The first consumable whose ability contains HEALTH sets the count,
                            // and the break keeps any later HEALTH entries from being read.
                            if (!bonusesDictionary.ContainsKey(prizeType)) 
                            {
                                bonusesDictionary.Add(prizeType, item.amount);
                                SetHealthPotion?.Invoke(item.amount);
                            }                           
                            break;
                        }                        
                    }
                }
                if (!bonusesDictionary.ContainsKey(prizeType)) bonusesDictionary.Add(prizeType, 0);               
            }
        }

        foreach (var item in BonusEffectList)
        {
            effectsDictionary.Add(item.type, item); 
            // Use particles start stopped and parented to this object; StopParticle returns them
            // here after each use.
            if (item.particle != null)
            {
                item.particle.Stop();
                item.particle.transform.SetParent(selfTransform);
            }          
        }

        foreach(var item in AddsEffectList)
        {
            takeBonusDictionary.Add(item.type, item);
            // Pickup particles are stopped but not reparented; UseAddBonusEffect moves them to
            // each pickup point.
            if(item.particle != null) item.particle.Stop();           
        }
    }

    private void Start()
    {
        // Reports 0 when the save gave no potions.
        if (bonusesDictionary[PrizeType.HEALTH_POTION] == 0 && SetHealthPotion!=null)
            SetHealthPotion(0);
    }

    #endregion MONO BEHAVIOUR METHODS

    #region PUBLIC METHODS

    /// <summary>
    /// Raises the in-memory count. For health potions it also raises the first HEALTH consumable in
    /// the save, but only while amount is below max or max is zero or less (no cap). For example,
    /// amount 3 with max 3 stays 3, and the save is then written.
    /// </summary>
    public void AddBonus(PrizeType type)
    {        
        ++bonusesDictionary[type];
        if(type== PrizeType.HEALTH_POTION)
        {
            SetHealthPotion?.Invoke(bonusesDictionary[type]);

            if (SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                foreach (var item in SaveManager.Instance.saveCell.Consumables)
                {
                    if (item.ability.Contains("HEALTH"))
                    {
                        if(item.amount < item.max || item.max <= 0) item.amount++;
                        break;
                    }
                }
                SaveManager.Instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Overwrites the in-memory count and notifies the UI for potions but never writes the save;
    /// AddBonus(string) relies on that after updating the save itself.
    /// </summary>
    public void SetBonus(PrizeType type, int amount)
    {
        bonusesDictionary[type] = amount;
        if(type == PrizeType.HEALTH_POTION)
        {
            SetHealthPotion?.Invoke(bonusesDictionary[type]);
        }
    }

    /// <summary>
    /// Matches the save consumable whose name equals the upper-cased argument ("health_potion"
    /// matches "HEALTH_POTION") and raises it under the same max rule as AddBonus(PrizeType). A
    /// name containing both HEALTH and POTION then copies the saved amount into the in-memory
    /// count. The save is written even when no name matched.
    /// </summary>
    public void AddBonus(string bonusName)
    {
        var upperName = bonusName.ToUpper();

        if (SaveManager.Instance && SaveManager.Instance.saveCell)
        {
            foreach (var item in SaveManager.Instance.saveCell.Consumables)
            {
                if (item.name.Equals(upperName))
                {
                    if (item.amount < item.max || item.max <= 0)
                    {
                        item.amount++;
                        if (upperName.Contains("HEALTH") && upperName.Contains("POTION")) SetBonus(PrizeType.HEALTH_POTION, item.amount);              
                    }
                    break;
                }
            }
            SaveManager.Instance.SaveData();
        }      
    }

    /// <summary>
    /// Clears the count; for potions the first HEALTH consumable in the save is zeroed too and the
    /// save is written.
    /// </summary>
    public void SetBonusToZero(PrizeType type)
    {
        bonusesDictionary[type] = 0;
        if (type == PrizeType.HEALTH_POTION)
        {
            SetHealthPotion?.Invoke(bonusesDictionary[type]);

            if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
            {
                foreach (var item in SaveManager.Instance.saveCell.Consumables)
                {
                    if (item.ability.Contains("HEALTH"))
                    {
                        item.amount = 0; break;
                    }
                }
                SaveManager.Instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Only health potions are consumed, and only when CheckPlayerHealthLevel allows it; a refusal
    /// leaves every count unchanged. Healing uses the first HEALTH consumable: units when above
    /// zero, otherwise percents as a fraction, e.g. 25 becomes 0.25. Returns the count left, or 0
    /// when the count was already 0; other types return their count unchanged.
    /// </summary>
    private int UseBonus(PrizeType type)
    {
        if(bonusesDictionary[type] > 0)
        {
            if(type == PrizeType.HEALTH_POTION)
            {
                if (PlayerController.Instance && PlayerController.Instance.CheckPlayerHealthLevel())
                {
                    --bonusesDictionary[type];
                    SetHealthPotion?.Invoke(bonusesDictionary[type]);

                    if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
                    {
                        foreach (var item in SaveManager.Instance.saveCell.Consumables)
                        {
                            if (item.ability.Contains("HEALTH"))
                            {
                                item.amount--;
                                if(item.units > 0) PlayerController.Instance.AddHealthInUnits(item.units);
                                else if(item.percents > 0) PlayerController.Instance.AddHealthPercentage(item.percents / 100f);
                                break;
                            }
                        }
                        SaveManager.Instance.SaveData();
                    }
                    UseEffect(type);
                }
            }
            return bonusesDictionary[type];
        }
        return 0;
    }

    /// <summary>
    /// Needs a current hero: the type's use particle is moved onto it half a unit up and played.
    /// With time above zero, StopParticle later stops it and parents it back here; otherwise it
    /// stays on the hero.
    /// </summary>
    private void UseEffect(PrizeType type)
    {
        if(effectsDictionary.ContainsKey(type))
        {
            var foundEffect = effectsDictionary[type];
            if(foundEffect.particle != null && vGameController.instance.currentController)
            {
                effectsDictionary[type].particle.transform.SetParent(vGameController.instance.currentController.transform);
                effectsDictionary[type].particle.transform.localPosition = shiftVector;
                effectsDictionary[type].particle.gameObject.SetActive(true);
                effectsDictionary[type].particle.Play();
                if(effectsDictionary[type].time > 0) StartCoroutine(StopParticle(effectsDictionary[type].particle, effectsDictionary[type].time));
            }
        }
    }
    
    /// <summary>
    /// Plays the pickup particle at a world position without reparenting it; a positive time stops
    /// it after that many seconds.
    /// </summary>
    public void UseAddBonusEffect(PrizeType type, Vector3 pos)
    {
        if(takeBonusDictionary.ContainsKey(type))
        {
            var foundEffect = takeBonusDictionary[type];
            if(foundEffect.particle != null)
            {
                takeBonusDictionary[type].particle.transform.position = pos;
                takeBonusDictionary[type].particle.gameObject.SetActive(true);
                takeBonusDictionary[type].particle.Play();
                if(takeBonusDictionary[type].time > 0) StartCoroutine(StopAddsParticle(takeBonusDictionary[type].particle, takeBonusDictionary[type].time));
            }
        }
    }
    #endregion PUBLIC METHODS

    #region PRIVATE METHODS
    private IEnumerator StopParticle(ParticleSystem system, float time)
    {
        yield return new WaitForSeconds(time);
        system.transform.SetParent(selfTransform);
        system.Stop();
    }

    private IEnumerator StopAddsParticle(ParticleSystem system, float time)
    {
        yield return new WaitForSeconds(time);
        system.Stop();
    }
    #endregion PRIVATE METHODS

    #region CALLED FROM EVENTS

    /// <summary>
    /// Entry point for event wiring; the remaining count UseBonus returns is discarded.
    /// </summary>
    public void UseHealthPotion()
    {
        UseBonus(PrizeType.HEALTH_POTION);
    }

    #endregion CALLED FROM EVENTS
}
