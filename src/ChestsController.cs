/*
 * Spawns a random chest prefab at each child point under ChestPointsRoot that is far enough from
 * the player, rolls a prize when a chest asks for one, and tracks which chests and bonuses are in
 * range so one button can act on them. Awake fills the prize lookups, and Start then spawns chests
 * from them, so that order matters. A coroutine started after spawning checks every five seconds
 * and calls CloseChest on far-away chests whose state is DOWN. The roll reads the current hero's
 * LUCK stat, located once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestsController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several controllers exist, the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static ChestsController Instance { get; private set; }

    public ChestPrizes[] Prizes;
    public Transform ChestPointsRoot;
    /// <summary>
    /// Filled by GetComponentsInChildren, which includes the root itself at index 0.
    /// </summary>
    private Transform[] chestPoints;
    public Chest[] ChestsPrefabs;
    public Transform PlayerTransform;
    /// <summary>
    /// Set only after a pass that had a player transform, so earlier calls can retry, and later
    /// calls never spawn twice.
    /// </summary>
    private bool isCreated;
    public GameObject OpenChestButton;
    private int currentHero;

    private Dictionary<ChestType, ChestPrizes> chestTypePrizeDict = new Dictionary<ChestType, ChestPrizes>();
    /// <summary>
    /// Built only from Prizes[0]'s list, so every PrizeType that CreateGold or CreateHealthPotion
    /// looks up must appear there, whatever the chest type.
    /// </summary>
    private Dictionary<PrizeType, GameObject> prizesDict = new Dictionary<PrizeType, GameObject>();
    private Dictionary<Transform, Chest> chestsDict = new Dictionary<Transform, Chest>();
    private List<Chest> chestsInTriggerList = new List<Chest>();
    private List<Bonus> bonusesInTriggerList = new List<Bonus>();

    [Header("Min distance to player for spawn:")]
    [Range(5, 40)]
    public float minRange = 20;
    /// <summary>
    /// Cached square of minRange, compared against sqrMagnitude to avoid square roots; for example
    /// minRange 20 gives 400. It is computed once in Awake.
    /// </summary>
    private float minRangeSqr = 400;

    private Vector3 vecZero = Vector3.zero;
    private Quaternion quatIdentity = Quaternion.identity;
    /// <summary>
    /// Stays -1 when the hero has no stat named LUCK; luck then counts as zero.
    /// </summary>
    private int luckyStatNumber = -1;

    /// <summary>
    /// One WaitForSeconds instance, reused on every iteration of CheckChests.
    /// </summary>
    private YieldInstruction yi = new WaitForSeconds(5.0f);

    private void Awake()
    {
        Instance = this;
        minRangeSqr = minRange * minRange;

        if (Prizes.Length > 0)
        {
            for (int i = 0; i < Prizes.Length; i++)
            {
                // Dictionary.Add throws on a duplicate chestType, so each chest type may appear
                // only once in Prizes.
                chestTypePrizeDict.Add(Prizes[i].chestType, Prizes[i]);
            }

            for (int i = 0; i < Prizes[0].chestPrizes.Count; i++)
            {
                prizesDict.Add(Prizes[0].chestPrizes[i].type, Prizes[0].chestPrizes[i].prizeObject);
            }
        }
    }

    private void Start()
    {
        CheckAndCreateChests();

        currentHero = SaveManager.Instance.saveCell.CURRENT_HERO;
        // Stops at the first stat named LUCK and stores its index for CreateChestPrize.
        for (int statsCount = SaveManager.Instance.saveCell.Heroes[currentHero].stats.Count, j = 0; j < statsCount; j++)
        {
            if (SaveManager.Instance.saveCell.Heroes[currentHero].stats[j].name.Equals("LUCK"))
            {
                luckyStatNumber = j;
                break;
            }
        }
    }

    public void CheckAndCreateChests()
    {
        if (isCreated)
        {
            return;
        }

        // With no player assigned, falls back to the active Invector controller's transform.
        if (PlayerTransform == null && Invector.vGameController.instance && Invector.vGameController.instance.currentController != null)
        {
            PlayerTransform = Invector.vGameController.instance.currentController.transform;
        }

        if (ChestPointsRoot != null && prizesDict.Count > 0)
        {
            chestPoints = ChestPointsRoot.GetComponentsInChildren<Transform>();
            if (chestPoints.Length > 0)
            {
                CreateChests();
            }
        }
    }

    private void CreateChests()
    {
        if (PlayerTransform != null)
        {
            Vector3 playerPos = PlayerTransform.position;
            Vector3 tPos;

            // Starts at 1 to skip the root. A point 15 units away has sqrMagnitude 225, which is
            // below 400 with the default range, so it gets no chest.
            for (int i = 1, j = chestPoints.Length; i < j; i++)
            {
                tPos = chestPoints[i].position;

                if ((tPos - playerPos).sqrMagnitude >= minRangeSqr)
                {
                    // Integer Random.Range excludes its maximum, so each prefab index is equally
                    // likely.
                    Chest tempChest = Instantiate(ChestsPrefabs[Random.Range(0, ChestsPrefabs.Length)], chestPoints[i]).GetComponent<Chest>();
                    if (tempChest != null)
                    {
                        // Resets the local transform so the chest sits exactly on its spawn point.
                        tempChest.transform.localPosition = vecZero;
                        tempChest.transform.localRotation = quatIdentity;
                        chestsDict.Add(chestPoints[i], tempChest);
                    }
                }
            }
            // Set even when every point was too close and nothing spawned, so no later call
            // retries.
            isCreated = true;
            StartCoroutine(CheckChests());
        }
    }

    private IEnumerator CheckChests()
    {
        while (true)
        {
            yield return yi;
            if (PlayerTransform != null)
            {
                foreach (Transform chestPoint in chestsDict.Keys)
                {
                    // Uses a fixed 20 units here rather than minRange.
                    if ((chestPoint.position - PlayerTransform.position).sqrMagnitude > 20 * 20)
                    {
                        Chest tempChest = chestsDict[chestPoint];

                        if (tempChest != null)
                        {
                            if (tempChest.state == ChestState.DOWN && tempChest.canMoved)
                            {
                                tempChest.CloseChest();
                            }
                        }
                    }
                }
            }
        }
    }

    public Transform CreateChestPrize(Chest chest)
    {
        if (chest != null && Prizes.Length > 0)
        {
            Transform tPoint = chest.transform;

            // Each LUCK level adds 5 percent; it lowers the empty chance only when the type has a
            // NONE entry.
            float luckyPercent = 0f;
            if (SaveManager.Instance && luckyStatNumber != -1)
            {
                luckyPercent = SaveManager.Instance.saveCell.Heroes[currentHero].stats[luckyStatNumber].level * 5;
            }

            // Starts at 100 and loses each non-NONE chance, leaving the share left for an empty
            // chest.
            float noneChance = 100;
            int noneIndex = -1;

            ChestPrizes tempPrizes;
            if (chestTypePrizeDict.ContainsKey(chest.type))
            {
                tempPrizes = chestTypePrizeDict[chest.type];
            }
            else
            {
                // A chest type with no configured prizes always yields nothing.
                return null;
            }

            List<PrizesIntervals> prizesIntervalsList = new List<PrizesIntervals>();
            float chance = 0;

            for (int i = 0; i < tempPrizes.chestPrizes.Count; i++)
            {
                if (tempPrizes.chestPrizes[i].type == PrizeType.NONE)
                {
                    noneIndex = i;
                }
                else
                {
                    prizesIntervalsList.Add(new PrizesIntervals(tempPrizes.chestPrizes[i].type, chance, chance + tempPrizes.chestPrizes[i].chance));
                    noneChance -= tempPrizes.chestPrizes[i].chance;
                    chance = prizesIntervalsList.LastItem().maxChance;
                }
            }

            if (noneIndex != -1)
            {
                // If the NONE entry's chance is more than what remains, the empty chance drops to
                // zero. Otherwise, take GOLD 30, HEALTH_POTION 20, NONE 10 and LUCK level 2:
                // 100-50 leaves 50, then 50-(10+10) gives 30.
                if (tempPrizes.chestPrizes[noneIndex].chance > noneChance)
                {
                    noneChance = 0;
                }
                else
                {
                    noneChance -= (tempPrizes.chestPrizes[noneIndex].chance + luckyPercent);
                }
                prizesIntervalsList.Add(new PrizesIntervals(PrizeType.GOLD, chance, 100 - noneChance));
            }
            else if (noneChance < 0)
            {
                noneChance = 0;
            }

            // Yields a value in the range 0 to under 100.
            float randomPrizeRoll = Random.Range(0f, 1000f) % 100f;
            // With the example above, a roll below 30 returns nothing.
            if (noneChance > 0 && randomPrizeRoll < noneChance)
            {
                return null;
            }

            float percentage = 0f;

            // Sums chances in list order, giving 30, 50, 60 in the example, so a roll of 35 picks
            // HEALTH_POTION. A matched entry with no case here, such as NONE, passes on to the
            // next entry, and a roll above the total returns null.
            for (int i = 0; i < tempPrizes.chestPrizes.Count; i++)
            {
                percentage += tempPrizes.chestPrizes[i].chance;
                if (randomPrizeRoll < percentage)
                {
                    switch (tempPrizes.chestPrizes[i].type)
                    {
                        case PrizeType.GOLD:
                            // Integer Random.Range excludes the maximum, so this gold is worth 1
                            // or 2.
                            return CreateGold(tPoint, 1, 3, chest);
                        case PrizeType.HEALTH_POTION:
                            return CreateHealthPotion(tPoint, chest);
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Parents the potion under the point and links it back to its chest.
    /// </summary>
    public Transform CreateHealthPotion(Transform point, Chest chest)
    {
        if (point != null && prizesDict.Count > 0)
        {
            Bonus tempBonus = Instantiate(prizesDict[PrizeType.HEALTH_POTION], point).GetComponent<Bonus>();

            if (tempBonus != null)
            {
                if (chest != null)
                {
                    tempBonus.chest = chest;
                }

                return tempBonus.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Spawns unparented at a world position with the prefab's own rotation.
    /// </summary>
    public Transform CreateHealthPotion(Vector3 point)
    {
        if (prizesDict.Count > 0)
        {
            return Instantiate(prizesDict[PrizeType.HEALTH_POTION], point, prizesDict[PrizeType.HEALTH_POTION].transform.rotation).transform;
        }
        return null;
    }

    /// <summary>
    /// The value is drawn from goldMin up to, but not including, goldMax.
    /// </summary>
    public Transform CreateGold(Vector3 point, int goldMin, int goldMax)
    {
        if (prizesDict.Count > 0)
        {
            Bonus tempBonus = Instantiate(prizesDict[PrizeType.GOLD], point, prizesDict[PrizeType.GOLD].transform.rotation).GetComponent<Bonus>();
            if (tempBonus != null)
            {
                tempBonus.transform.position = point;
                tempBonus.SetValue(Random.Range(goldMin, goldMax));
                return tempBonus.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Spawns the gold as a child of point, gives it a random value and links it to its chest.
    /// </summary>
    public Transform CreateGold(Transform point, int goldMin, int goldMax, Chest chest)
    {
        if (point != null && prizesDict.Count > 0)
        {
            Bonus tempBonus = Instantiate(prizesDict[PrizeType.GOLD], point).GetComponent<Bonus>();
            if (tempBonus != null)
            {
                tempBonus.transform.position = Vector3.zero;
                tempBonus.SetValue(Random.Range(goldMin, goldMax));

                if (chest != null)
                {
                    tempBonus.chest = chest;
                }
                return tempBonus.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// The button shows as soon as any chest or bonus is in range.
    /// </summary>
    public void AddObject(Chest obj)
    {
        if (!chestsInTriggerList.Contains(obj))
        {
            chestsInTriggerList.Add(obj);
            if (chestsInTriggerList.Count > 0)
            {
                OpenChestButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The button hides only when both the chest list and the bonus list are empty.
    /// </summary>
    public void RemoveObject(Chest obj)
    {
        if (chestsInTriggerList.Contains(obj))
        {
            chestsInTriggerList.Remove(obj);
        }

        if (bonusesInTriggerList.Count == 0 && chestsInTriggerList.Count == 0)
        {
            OpenChestButton.SetActive(false);
        }
    }

    public void AddBonusObject(Bonus obj)
    {
        if (!bonusesInTriggerList.Contains(obj))
        {
            bonusesInTriggerList.Add(obj);
            if (bonusesInTriggerList.Count > 0)
            {
                OpenChestButton.SetActive(true);
            }
        }
    }

    public void RemoveBonusObject(Bonus obj)
    {
        if (bonusesInTriggerList.Contains(obj))
        {
            bonusesInTriggerList.Remove(obj);
        }

        if (bonusesInTriggerList.Count == 0 && chestsInTriggerList.Count == 0)
        {
            OpenChestButton.SetActive(false);
        }
    }

    /// <summary>
    /// Chests take priority over bonuses, and the earliest-added entry still listed is handled
    /// first, then removed so the next press reaches the next one.
    /// </summary>
    public void OpenCurrentChest()
    {
        if (chestsInTriggerList.Count > 0)
        {
            chestsInTriggerList[0].OpenChest();
            RemoveObject(chestsInTriggerList[0]);
        }
        else if (bonusesInTriggerList.Count > 0)
        {
            bonusesInTriggerList[0].AddBonus();
            RemoveBonusObject(bonusesInTriggerList[0]);
        }
    }
}
