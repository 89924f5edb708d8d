/*
 * Drops prize prefabs when the bot it sits under dies. Awake looks for a vCharacter in the
 * parents, or failing that an EnemyBot. It subscribes BotDead to that object's death event only if
 * prizesList has entries. BotDead unsubscribes first, then rolls each prize on its own, spawning
 * its prefab one unit above the body and, for GOLD, giving its Bonus a random value.
 */
using Invector.CharacterController;
using UnityEngine;
using System.Collections.Generic;

public class BotPrizeChance : MonoBehaviour
{
    public List<BotPrize> prizesList;
    private int prizesListCount;
    public vCharacter character;
    public EnemyBot enemyBot;

    private void Awake()
    {
        if (!character)
        {
            character = GetComponentInParent<vCharacter>();
        }
        // The count is cached here, so prizes added to the list after Awake are never rolled.
        prizesListCount = prizesList.Count;
        if (character)
        {
            if (prizesListCount > 0)
            {
                character.onDead.AddListener(BotDead);
            }
        }
        else
        {
            if (!enemyBot)
            {
                enemyBot = GetComponentInParent<EnemyBot>();
            }
            if (enemyBot)
            {
                if (prizesListCount > 0)
                {
                    enemyBot.onDead += BotDead;
                }
            }
        }
    }

    private void BotDead(GameObject obj)
    {
        if (character)
        {
            character.onDead.RemoveListener(BotDead);
        }
        else if (enemyBot)
        {
            enemyBot.onDead -= BotDead;
        }

        for (int i = 0; i < prizesListCount; i++)
        {
            BotPrize prizeData = prizesList[i];
            if (prizeData.Prefab == null)
                continue;

            float bonusChance = 0;

            // The float Random.Range includes both ends, so a chance of 0.3 passes when the roll
            // is at least 0.7. bonusChance is zero and adds nothing.
            if (Random.Range(0f, 1f) >= 1f - prizesList[i].chance - bonusChance)
            {
                // The character is preferred, matching the object Awake subscribed to.
                Vector3 position = (character ? character.transform.position : enemyBot.transform.position) + Vector3.up;
                GameObject bonusObj = Instantiate(prizesList[i].Prefab, position, prizesList[i].Prefab.transform.rotation);

                switch (prizeData.type)
                {
                    case PrizeType.GOLD:
                        Bonus bonus = bonusObj.GetComponent<Bonus>();
                        if (bonus)
                        {
                            // The int Random.Range excludes its maximum, so the +1 makes maxValue
                            // reachable: min 5 and max 10 give 5 to 10.
                            bonus.SetValue(Random.Range(prizesList[i].minValue, prizesList[i].maxValue + 1));
                        }
                        break;
                    case PrizeType.HEALTH_POTION:
                        break;
                }
            }
        }
    }
}
