/*
 * Mission shop screen that waits for MissionManager, then fills a row with one item per cloud
 * mission entry and widens the content rect to fit them. The first entry reuses the prefab object
 * itself, and later entries are clones. Tapping an item starts the game if it is bought; otherwise
 * it tries to buy it through MoneyController and stores the purchase in PlayerPrefs. Init has to
 * run first, because it starts the wait and hooks the menu's open action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsShop : Shop
{
    [Header("Prefabs:")]
    public MissionShopItem shopItemPrefab;

    [Header("Root for content:")]
    public Transform rootWindowTransform;

    private MissionManager manager;
    /// <summary>
    /// Cached once so the polling loop does not create a new wait on every pass.
    /// </summary>
    private YieldInstruction yi = new WaitForSeconds(0.5f);

    /// <summary>
    /// Keyed by mission name, so Add throws if two cloud entries share a name.
    /// </summary>
    private Dictionary<string, MissionShopItem> shopItemsDictionary = new Dictionary<string, MissionShopItem>();

    public override void Init()
    {
        StartCoroutine(CheckManager());

        if (MenuManager.Instance)
        {
            MenuManager.Instance.openMissionsAction += OpenShop;
        }
    }

    public override void OpenShop()
    {
        base.OpenShop();

        // With one mission, the only item is the prefab itself, so opening the shop acts as a tap
        // on it.
        if (shopItemsDictionary.Count == 1)
        {
            ClickToItem(shopItemPrefab);
        }
        else
        {
            foreach(var item in shopItemsDictionary.Values)
            {
                if (item)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }

    private IEnumerator CheckManager()
    {
        // Polls every half second, and no item is built until the manager singleton exists.
        while(!MissionManager.Instance)
        {
            yield return this.yi;
        }

        this.manager = MissionManager.Instance;

        if (manager.cloudDictionary.Count > 0 && shopItemPrefab)
        {
            if (rootWindowTransform == null)
            {
                this.rootWindowTransform = shopItemPrefab.transform.parent;
            }

            int count = 0;

            foreach(var cloud in manager.cloudDictionary.Values)
            {
                Sprite iconRef; 
                if (manager.missionsDictionary.ContainsKey(cloud.name))
                {
                    iconRef = manager.missionsDictionary[cloud.name].Icon;
                }
                else
                {
                    iconRef = null;
                }

                MissionShopItem tempItem = null;
                // The first entry reuses the prefab object with index 0 and is always marked
                // bought.
                if(count == 0)
                {
                    if (!shopItemPrefab.gameObject.activeSelf)
                    {
                        shopItemPrefab.gameObject.SetActive(true);
                    }

                    tempItem = shopItemPrefab;
                    tempItem.SetShopItem(cloud.price, cloud.name, 0, true, iconRef);
                }
                else
                {
                    tempItem = Instantiate(shopItemPrefab, rootWindowTransform);
                    // A mission bought before is kept in PlayerPrefs under "MISSIONS_<name>".
                    tempItem.SetShopItem(cloud.price, cloud.name, count, cloud.price == 0 || PlayerPrefs.GetInt(shopType + "_" + cloud.name) == 1, iconRef);
                }

                tempItem.tapToButton += ClickToItem;

                shopItemsDictionary.Add(cloud.name, tempItem);
                count++;
            }

            if (rootWindowTransform)
            {
                GridLayoutGroup layout = rootWindowTransform.GetComponent<GridLayoutGroup>();
                RectTransform rt = rootWindowTransform.GetComponent<RectTransform>();

                if (rt)
                {
                    // Width is cell plus spacing per item, or 420 per item without a grid; for
                    // example, 3 items at 400+20 give 1260.
                    rt.sizeDelta = new Vector2((layout ? layout.cellSize.x + layout.spacing.x : 420f) * shopItemsDictionary.Count, rt.sizeDelta.y);
                }
            }
        }
    }

    private void ClickToItem(MissionShopItem item)
    {
        if (item.IsBought)
        {
            // The choice is kept for the game scene.
            SetItem(item.itemName);
            if(MenuManager.Instance)
            {
                MenuManager.Instance.StartGame();
            }
        }
        else
        {
            // The item is marked and saved only when BuyItem returns true.
            if(MoneyController.Instance && MoneyController.Instance.BuyItem(item.missionPrice))
            {
                item.SetBoughted();
                PlayerPrefs.SetInt(shopType + "_" + item.itemName, 1);
            }
        }
    }
}
