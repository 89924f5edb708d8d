/*
 * Builds a hero skin shop from a cloud sheet and the save's Heroes array. Init normalises skin and
 * row names (spaces and hyphens become underscores, then upper case). It pairs each sheet row with
 * the save hero of the same name and makes one card per row, marking owned heroes and the current
 * one. A second pass gives each card a render texture from its model's camera, wires its tap to
 * BuySkin and widens the content rect to fit. BuySkin either selects an owned hero or buys and
 * then selects it, and SetNewSkin stores the choice, saves and notifies ChangeItemNameAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class implement logic for Skin shop
/// </summary>
public class HeroesShop : Shop
{
    public ModelPrefabs[] Skins;

    [Header("Prefabs:")]
    public SkinItemPanel ShopItemPrefab;
    public RenderTexture ExampleTexture;

    [Header("Root for content:")]
    public Transform rootWindowTransform;

    /// <summary>
    /// Keyed by the normalised name. The value is whatever Array.Find returns, which is the default
    /// value when no save hero matches.
    /// </summary>
    public Dictionary<string, HeroesData> heroesDataDictionary = new Dictionary<string, HeroesData>();
    public Dictionary<string, HeroesCloudData> cloudDataDictionary = new Dictionary<string, HeroesCloudData>();
    /// <summary>
    /// Keyed by the raw sheet name, not the normalised one. BuySkin finds a card through the save
    /// hero's heroName, so that name must equal the sheet row's name.
    /// </summary>
    public Dictionary<string, SkinItemPanel> shopItemsDictionary = new Dictionary<string, SkinItemPanel>();
    private Dictionary<string, ModelPrefabs> modelsDictionary = new Dictionary<string, ModelPrefabs>();
    
    /// <summary>
    /// Holds the normalised key of the selected hero, the save's CURRENT_HERO.
    /// </summary>
    string currentHeroName = string.Empty;

    public override void Init()
    {
        // Normalisation example: "Red-Knight 2" becomes "Red-Knight_2", then "Red_Knight_2", then
        // "RED_KNIGHT_2". Names that normalise alike, such as "Red Knight" and "Red-Knight", make
        // Add throw.
        if (Skins.Length > 0) {
            foreach (var skin in Skins) {
                string skinName = skin.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                modelsDictionary.Add(skinName, skin);
            }
        }

        // Uses the inherited sheetName as it stands; unlike the consumables shop, nothing sets it
        // here.
        HeroesCloudData[] cloudData = CloudBalance.ReadSheet<HeroesCloudData>(CloudBalance.CloudBalanceId, sheetName);
        if (cloudData != null && cloudData.Length > 0) {
            foreach (var data in cloudData) {
                bool isBought = false;
                string itemName = data.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();

                cloudDataDictionary.Add(itemName, data);

                // The save's hero of this row, keyed by the normalised name as BuySkin and
                // currentHeroName use it; 2 marks the save's current hero.
                heroesDataDictionary.Add(itemName, System.Array.Find(SaveManager.Instance.saveCell.Heroes, hero => hero.heroName == data.name));
                // The values 2 and 0 only flag whether this row is the save's current hero,
                // compared by reference.
                int value = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO] == heroesDataDictionary[itemName] ? 2 : 0;

                if (heroesDataDictionary.ContainsKey(itemName)) {
                    isBought = heroesDataDictionary[itemName].isBought;
                }

                if (value == 2) {
                    currentHeroName = itemName;
                }

                if (rootWindowTransform && ShopItemPrefab) {
                    SkinItemPanel shopSkinItem = Instantiate(ShopItemPrefab, rootWindowTransform);
                    if (shopSkinItem != null) {
                        shopSkinItem.gameObject.SetActive(true);
                        shopSkinItem.SetShopItem(shopType, data.price, data.name, itemName, isBought, false);

                        // Only owned cards receive a selected state, and that state is on for the
                        // current hero.
                        if (isBought) {
                            shopSkinItem.SetChanged(value == 2);
                        }
                        shopItemsDictionary.Add(data.name, shopSkinItem);
                    }
                }
            }

            if (shopItemsDictionary.Count > 0) {
                foreach (var data in cloudDataDictionary.Values) {
                    if (data != null) {
                        // Looks the card up by raw name, matching how the cards were keyed above.
                        SkinItemPanel item = shopItemsDictionary [data.name];
                        if (item != null) {
                            if (item.itemImage && ExampleTexture && modelsDictionary.Count > 0) {
                                string skinName = data.name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
                                // The camera lives on the prefab asset, so the texture assignment
                                // affects every use of that prefab. A row with no model has none.
                                Camera texCam = modelsDictionary.ContainsKey(skinName) ? modelsDictionary [skinName].prefab.GetComponentInChildren<Camera>(true) : null;

                                // Only a camera with no target texture gets a new one, sized and
                                // formatted like ExampleTexture, and only then does the card
                                // display it.
                                if (texCam && !texCam.targetTexture) {
                                    RenderTexture tex = new RenderTexture(ExampleTexture.width, ExampleTexture.height, ExampleTexture.depth, ExampleTexture.format);
                                    texCam.targetTexture = tex;
                                    item.itemImage.texture = texCam.targetTexture;
                                    texCam.gameObject.SetActive(true);
                                }
                            }
                            item.tapToButton += BuySkin;
                        }
                    }
                }

                //update content rect align shop panel

                if (rootWindowTransform) {
                    GridLayoutGroup glg = rootWindowTransform.GetComponent<GridLayoutGroup>();
                    RectTransform rt = rootWindowTransform.GetComponent<RectTransform>();
                    if (rt) {
                        // Sets the width to the per-card step times the number of cards, using 400
                        // per card when there is no grid. For example, cell 300, spacing 20 and 5
                        // cards give 1600.
                        rt.sizeDelta = new Vector2((glg ? glg.cellSize.x + glg.spacing.x : 400) * shopItemsDictionary.Count, rt.sizeDelta.y);
                    }
                }
            }
        }
    }

    public override void OpenShop()
    {
        base.OpenShop();

        // Reactivates every card each time the shop opens.
        foreach (SkinItemPanel item in shopItemsDictionary.Values) {
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// call on click by item
    /// </summary>
    public void BuySkin(SkinItemPanel itemPanel)
    {
        if (itemPanel == null) {
            return;
        }

        string itemName = itemPanel.itemName;

        if (MoneyController.Instance != null && heroesDataDictionary.ContainsKey(itemName)) {
            if (heroesDataDictionary [itemName].isBought) {
                // Needs currentHeroName to be set, which happens only if some sheet row matched
                // the save's current hero during Init. This deselects that hero's card before the
                // switch.
                shopItemsDictionary [heroesDataDictionary [currentHeroName].heroName].SetChanged(false);
                SetNewSkin(itemName);
                itemPanel.SetChanged(true);

            } else if (MoneyController.Instance.BuyItem(heroesDataDictionary [itemName].cloudData.price)) {
                // The price charged comes from the save hero's cloudData, not from the sheet row.
                // Ownership is marked only after BuyItem succeeds.
                heroesDataDictionary [itemName].isBought = true;
                shopItemsDictionary [heroesDataDictionary [currentHeroName].heroName].SetChanged(false);
                SetNewSkin(itemName);
                itemPanel.SetChanged(true);

                // The ad is shown only after a paid purchase, not when switching to an owned hero.
                AdsManager.Instance.Show("buyitem");
            }
        }
    }

    /// <summary>
    /// Makes the new hero the save's current hero, saves, then notifies listeners with the new key.
    /// </summary>
    void SetNewSkin(string newSkinName)
    {
        if (SaveManager.Instance != null) {
            // Finds the hero's index in the save's Heroes array by reference and stores it as the
            // current hero.
            SaveManager.Instance.saveCell.CURRENT_HERO = System.Array.IndexOf(SaveManager.Instance.saveCell.Heroes, heroesDataDictionary[newSkinName]);
            SaveManager.Instance.SaveData();
        }

        // Updated even when there is no SaveManager, so later deselection still targets this hero.
        currentHeroName = newSkinName;

        // Listeners receive the normalised key, not the raw sheet name.
        if (ChangeItemNameAction != null) {
            ChangeItemNameAction(currentHeroName);
        }
    }
}
