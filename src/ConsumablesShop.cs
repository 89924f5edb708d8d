/*
 * Builds a consumables shop from a cloud balance sheet and keeps its cards in step with the save
 * cell's Consumables array. Init maps icons and save entries by upper-cased name. It then makes
 * one card per sheet row, sets each card's amount and cap, and wires its tap to BuyConsumableItem.
 * A purchase checks the cap, charges through MoneyController and increments the saved amount.
 * ViewStats then refreshes every card and the health potion HUD and writes the save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsumablesShop : Shop
{
    [Header("UI:")]
    public Text PotionNumberText;
    public Text PriceText;
    public Button BuyHealthPotionButton;
    [Header("Prefabs:")]
    public ConsumableShopItem shopItemPrefab;
    [Header("Root for content:")]
    public Transform rootWindowTransform;
    [Header("Icons:")]
    public ConsumablesIcons[] icons;

    /// <summary>
    /// Set once in Init. ViewStats and BuyConsumableItem test this flag instead of querying
    /// SaveManager again.
    /// </summary>
    bool hasSaveCell = false;
    Dictionary<string, ConsumableShopItem> shopItemsDictionary = new Dictionary<string, ConsumableShopItem>();
    Dictionary<string, ConsumablesCloudData> cloudDataDictionary = new Dictionary<string, ConsumablesCloudData>();
    Dictionary<string, ConsumablesIcons> iconsDictionary = new Dictionary<string, ConsumablesIcons>();
    /// <summary>
    /// Maps an upper-cased icon name to the index of the save's Consumables entry with that name.
    /// Only names that also appear in icons get an entry.
    /// </summary>
    Dictionary<string, int> positionDictionary = new Dictionary<string, int>();
    ConsumablesCloudData[] cloudData;
    private bool isInited;
    /// <summary>
    /// A fixed price charged by BuyHealthPotion and shown in PriceText; it is not read from the
    /// sheet.
    /// </summary>
    private int healthPotionPrice = 1;

    public override void Init()
    {
        if (BuyHealthPotionButton)
            BuyHealthPotionButton.onClick.AddListener(BuyHealthPotion);
        hasSaveCell = SaveManager.Instance && SaveManager.Instance.saveCell;
        // With no save cell this is zero, so the inner matching loop below is skipped.
        int sizeData = hasSaveCell ? SaveManager.Instance.saveCell.Consumables.Length : 0;

        for (int i = 0; i < icons.Length; i++) {
            string itemName = icons[i].name.ToUpper();

            // When two icons share an upper-cased name, the first one is kept.
            if (!iconsDictionary.ContainsKey(itemName)) {
                iconsDictionary.Add(itemName, icons[i]);
            }

            if (hasSaveCell) {
                for (int j = 0; j < sizeData; j++) {
                    if (SaveManager.Instance.saveCell.Consumables[j].name.ToUpper().Equals(itemName)) {
                        // Add throws if two save entries upper-case to the same name, so those
                        // names must be unique.
                        positionDictionary.Add(itemName, j);
                    }
                }
            }
        }

        // Takes the sheet name from the sheets list when one exists, otherwise uses the fixed name
        // "consumables".
        if (SheetsManager.Instance && SheetsManager.Instance.sheetsList) {
            sheetName = SheetsManager.Instance.sheetsList.ConsumablesSheet;
        } else {
            sheetName = "consumables";
        }

        // A null result skips all card building, so the shop stays empty.
        cloudData = CloudBalance.ReadSheet<ConsumablesCloudData>(CloudBalance.CloudBalanceId, sheetName);
        ConsumableShopItem shopItem;
        // Declared outside the loop and cleared for each row, so a row with no matching icon
        // shows none.
        Sprite icon = null;

        if (cloudData != null) {
            for (int i = 0; i < cloudData.Length; i++) {
                string itemName = cloudData[i].name.ToUpper();
                icon = null;
                // Keyed by the upper-cased name, as positionDictionary is, so lookups upper-case
                // the name first.
                cloudDataDictionary.Add(itemName, cloudData[i]);
                // An icon entry without a sprite also leaves the card with no icon.
                if (iconsDictionary.ContainsKey(itemName)) {
                    ConsumablesIcons iconData = iconsDictionary[itemName];
                    if (iconData.sprite) {
                        icon = iconsDictionary[itemName].sprite;
                    }
                }

                if (shopItemPrefab) {
                    // The first row uses the shopItemPrefab object itself as its card, activating
                    // it if needed. Later rows are clones parented to rootWindowTransform, so
                    // three rows give the prefab plus two clones.
                    if (i == 0) {
                        if (!shopItemPrefab.gameObject.activeSelf)
                            shopItemPrefab.gameObject.SetActive(true);
                        shopItem = shopItemPrefab;
                    } else {
                        shopItem = Instantiate(shopItemPrefab, rootWindowTransform);
                    }

                    shopItem.SetShopItem(
                        (int) cloudData [i].price,
                        cloudData [i].name,
                        icon,
                        cloudData [i].shop_name.ToUpper()
                    );

                    if (hasSaveCell) {
                        // The row's name must be in positionDictionary, which needs both a
                        // matching icon and a matching save entry; otherwise this indexer throws.
                        ConsumableData data = SaveManager.Instance.saveCell.Consumables[positionDictionary[itemName]];
                        // The cap shown on the card comes from the sheet's max, not from the save
                        // entry's max.
                        shopItem.SetAmount(data.amount, cloudDataDictionary [itemName].max);
                    } else {
                        shopItem.SetAmount(0, 0);
                    }

                    // Tapping a card calls BuyConsumableItem with that card.
                    shopItem.tapToButton += BuyConsumableItem;
                    shopItemsDictionary.Add(cloudData[i].name, shopItem);
                }
            }
        }

        // Refreshes and saves straight away when there is a save cell.
        ViewStats();
        isInited = true;
    }

    /// <summary>
    /// Call on open shop from trigger
    /// </summary>
    public override void OpenShop()
    {
        base.OpenShop();

        // Init runs on the first open only if it has not run yet. ViewStats below then refreshes
        // and saves again even if Init just did.
        if (!isInited) {
            Init();
        }

        ViewStats();
    }

    /// <summary>
    /// Buy health potion
    /// </summary>
    public void BuyHealthPotion()
    {
        if (MoneyController.Instance && SaveManager.Instance && SaveManager.Instance.saveCell) {
            // The health potion is found by the fixed key "HEALTH POTION". A value of -1 means
            // there is no save entry, and nothing is bought.
            int itemPosition = positionDictionary.ContainsKey("HEALTH POTION") ? positionDictionary["HEALTH POTION"] : -1;

            if (itemPosition >= 0) {
                ConsumableData data = SaveManager.Instance.saveCell.Consumables[itemPosition];
                // A save max of zero or less lifts the cap entirely; otherwise the sheet max
                // decides. For example, with save max 5, sheet max 3 and amount 3 the purchase is
                // blocked, while with save max 0 and amount 10 it goes through.
                if (data.max <= 0 || data.amount < cloudDataDictionary [data.name.ToUpper()].max) {
                    // The amount changes only when BuyItem reports that the payment succeeded.
                    if (MoneyController.Instance.BuyItem(healthPotionPrice)) {
                        data.amount++;
                        if (BonusCounter.Instance) {
                            // The bonus counter receives the new total, not the increment.
                            BonusCounter.Instance.SetBonus(PrizeType.HEALTH_POTION, data.amount);
                        }
                        ViewStats();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Buy the item from shop
    /// </summary>
    /// <param name="item">Item.</param>
    public void BuyConsumableItem(ConsumableShopItem item)
    {
        if (MoneyController.Instance != null && hasSaveCell) {
            ConsumableData data = SaveManager.Instance.saveCell.Consumables[positionDictionary[item.itemName.ToUpper()]];
            if (data.max <= 0 || data.amount < cloudDataDictionary [data.name.ToUpper()].max) {
                if (MoneyController.Instance.BuyItem(item.price)) {
                    // The ad is shown after a successful payment and before the amount is
                    // incremented.
                    if (AdsManager.Instance)
                        AdsManager.Instance.Show("upgrade");
                    data.amount++;

                    // This test matches names containing both words in any order, whereas
                    // ViewStats looks for the exact phrase "HEALTH POTION".
                    if (data.name.ToUpper().Contains("POTION") && data.name.ToUpper().Contains("HEALTH") && BonusCounter.Instance) {
                        BonusCounter.Instance.SetBonus(PrizeType.HEALTH_POTION, data.amount);
                    }
                    ViewStats();
                }
            }
        }
    }

    void ViewStats()
    {
        // Without a save cell the cards keep the zero amounts Init gave them.
        if (!hasSaveCell) {
            return;
        }

        // Refreshes the count and sheet cap of every card from the save.
        foreach (ConsumableShopItem item in shopItemsDictionary.Values) {
            ConsumableData data = SaveManager.Instance.saveCell.Consumables[positionDictionary[item.itemName.ToUpper()]];

            item.SetAmount(
                data.amount,
                cloudDataDictionary [item.itemName.ToUpper()].max
            );

            // The entry whose name contains "HEALTH POTION" also updates the HUD counter, the
            // potion count text and the price label.
            if (data.name.ToUpper().Contains("HEALTH POTION")) {
                if (GameIntreface.Instance) {
                    GameIntreface.Instance.SetHealthPotion(data.amount);
                }

                if (PotionNumberText) {
                    PotionNumberText.text = data.amount.ToString();
                }

                if (PriceText) {
                    PriceText.text = healthPotionPrice + " ";
                }
            }
        }

        // Writes the save on every refresh, which includes every purchase and every shop open.
        SaveManager.Instance.SaveData();
    }
}
