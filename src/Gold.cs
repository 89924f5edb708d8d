/*
 * A coin that adds its value to the money controller once, tells its chest it was taken, and is
 * destroyed two seconds later.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{//Script for gold coin. Must be was put to GOLD_??? prefab
    private bool isCollected = false;
    private int goldValue = 1;
    [HideInInspector]
    public Chest chest;

    public void SetGold(int gold)
    {
        // Negative amounts are stored as zero.
        goldValue = gold >= 0 ? gold : 0;
    }

    public void AddGold()
    {
        if (!isCollected)
        {
            if (MoneyController.Instance)
            {
                MoneyController.Instance.AddMoney(goldValue);
            }
            // The flag is set even when no MoneyController exists, so later calls do nothing.
            isCollected = true;
            if (chest != null)
            {
                chest.TakeFromChest();
            }
            Destroy(gameObject, 2f);
        }
    }
}
