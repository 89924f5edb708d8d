/*
 * Runs the hero upgrade shop. Init loads each skill's ten values and ten prices from two cloud
 * balance sheets into charaDict, keyed by a name with spaces and hyphens turned to underscores and
 * trimmed, and matches those keys to the current hero's saved stats. Init also wires each ability
 * row to CheckUpgrade, which spends money, raises the level both in charaDict and in the save, and
 * reports analytics. OpenShop rebuilds levels when the selected hero has changed, and the skin
 * camera renders into the raw image while the shop is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacteristicsShop : Shop
{
    public UpgradableAbility[] AbilityShopItems;
    protected string sheetCharacteristicsPricesName = string.Empty;
    /// <summary>
    /// Skills by normalized name. Every lookup normalizes alike, so a sheet name "Fire Rate" and a
    /// row name "Fire-Rate" both reach the key Fire_Rate.
    /// </summary>
    public Dictionary <string,Characteristics> charaDict = new Dictionary<string, Characteristics>();
    /// <summary>
    /// Maps a skill key to its index in the current hero's stats list; skills with no saved stat
    /// have no entry.
    /// </summary>
    public Dictionary<string,int> charaStatsDict = new Dictionary<string, int>();

    /// <summary>
    /// Index into saveCell.Heroes; it stays 0 when there is no SaveManager.
    /// </summary>
    private int currentHero;

    public SkinsShop skinsShopCtrl;

    [Header("UI")]
    public UnityEngine.UI.RawImage skinImage;
    /// <summary>
    /// Last camera passed to SetCamera, kept so OpenShop can reactivate it and CloseShop can switch
    /// it off.
    /// </summary>
    Camera targetCamera;

    public override void Init()
    {
		if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
		{
			sheetName = SheetsManager.Instance.sheetsList.SkillsSheet; //"skills";
            sheetCharacteristicsPricesName = SheetsManager.Instance.sheetsList.SkillsPricesSheet; //"skills_prices";
		}
		else
		{
			sheetName = "skills";
			sheetCharacteristicsPricesName = "skills_prices";
		}

        if (SaveManager.Instance)
            currentHero = SaveManager.Instance.saveCell.CURRENT_HERO;

        var sheetObjects = CloudBalance.ReadSheet<CharacteristicsCloudData>
            (CloudBalance.CloudBalanceId, sheetName);

	    if ( sheetObjects != null && sheetObjects.Length > 0 )
	    {
	        for ( int j = 0; j < sheetObjects.Length; j++ )
	        {
	            Characteristics cData = new Characteristics();

	            cData.name = sheetObjects[j].name;
                string name = cData.name.Replace(" ", "_").Replace("-", "_").Trim();
	            cData.baseValue = sheetObjects[j].baseValue;
                cData.values = new int[]
	            {
	                sheetObjects[j].value1,
	                sheetObjects[j].value2,
                    sheetObjects[j].value3,
                    sheetObjects[j].value4,
                    sheetObjects[j].value5,
                    sheetObjects[j].value6,
                    sheetObjects[j].value7,
                    sheetObjects[j].value8,
                    sheetObjects[j].value9,
                    sheetObjects[j].value10
	            };
	            // Fixed at ten, matching the ten value and price columns; it is the denominator of
	            // the analytics progress ratio.
	            cData.maxLevel = 10;
	            
                // A repeated name in the skills sheet makes Add throw, since keys must be unique.
                charaDict.Add(name, cData);
	        }
        }

        // Runs after charaDict is filled, because it walks charaDict's keys.
        SetHeroStatsDictionary();

        var sheetPricesObjects = CloudBalance.ReadSheet<CharacteristicsPricesCloudData>
            (CloudBalance.CloudBalanceId, sheetCharacteristicsPricesName);

	    if ( sheetPricesObjects != null && sheetPricesObjects.Length > 0 )
	    {

	        for ( int j = 0; j < sheetPricesObjects.Length; j++ )
	        {
	            string name = sheetPricesObjects[j].name.Replace(" ", "_").Replace("-","_").Trim();

	            // Each price row must name a skill from the skills sheet; an unknown name makes
	            // this indexer throw.
	            charaDict[name].prices = new int[]
	            {
	                sheetPricesObjects[j].price1,
                    sheetPricesObjects[j].price2,
                    sheetPricesObjects[j].price3,
                    sheetPricesObjects[j].price4,
                    sheetPricesObjects[j].price5,
                    sheetPricesObjects[j].price6,
                    sheetPricesObjects[j].price7,
                    sheetPricesObjects[j].price8,
                    sheetPricesObjects[j].price9,
                    sheetPricesObjects[j].price10,
	            };

                // Without a SaveManager, levels keep their default of 0.
                if (SaveManager.Instance)
                {
                    if (charaStatsDict.ContainsKey(name))
                        charaDict[name].level = SaveManager.Instance.saveCell.Heroes[currentHero].stats[charaStatsDict[name]].level;
                    else
                        charaDict[name].level = 0;
                }
	        }
	    }

        for ( int i = 0; i < AbilityShopItems.Length; i++ )
        {
            if ( AbilityShopItems[i] != null )
            {
                string item =
                    AbilityShopItems[i].abilityTypeName.Replace(" ", "_").Replace("-", "_").Trim();

                if ( charaDict.ContainsKey(item) )
            {
                    // Hands the row its price array and saved level; the subscription routes the
                    // row's upgrade request to CheckUpgrade.
                    AbilityShopItems[i].SetAbility(charaDict[item].prices, charaDict[item].level);
                    AbilityShopItems[i].UpgradeEvent += CheckUpgrade;
            }
        }
        }

        // Camera setup needs both the raw image and the skins shop. The current skin's model
        // supplies a camera found among its children, inactive ones included.
        if (skinImage && skinsShopCtrl)
        {
            skinsShopCtrl.changeCameraAction += SetCamera;

            //Get skin model
            string skinName = SaveManager.Instance.saveCell.Heroes[currentHero].skins[SaveManager.Instance.saveCell.Heroes[currentHero].currentSkin].name.Replace(" ", "_").Replace("-", "_").Trim().ToUpper();
            // Skin names are normalised as the modelsDictionary keys are.
            if (skinsShopCtrl.modelsDictionary.Count > 0 && skinsShopCtrl.modelsDictionary.ContainsKey(skinName))
                SetCamera(skinsShopCtrl.modelsDictionary[skinName].prefab.GetComponentInChildren<Camera>(true));
        }
    }

    /// <summary>
    /// Rebuilds charaStatsDict for currentHero and copies each skill's saved level into charaDict,
    /// using 0 where the hero has no matching stat. When charaDict is empty or there is no
    /// SaveManager, the dictionary is left cleared and levels are untouched.
    /// </summary>
    void SetHeroStatsDictionary()
    {
        charaStatsDict.Clear();

        if (charaDict.Count > 0)
        {
            if (SaveManager.Instance)
            {
                foreach (string skillName in charaDict.Keys) 
                {
                    // Case-sensitive match of the saved name, normalized alike, against the key.
                    int statsIndex = SaveManager.Instance.saveCell.Heroes[currentHero].stats.FindIndex(x => x.name.Replace(" ", "_").Replace("-", "_").Trim().Equals(skillName));
                    if (statsIndex >= 0) 
                    {
                        charaStatsDict.Add(skillName, statsIndex); 
                    }
                    // The shown level follows the hero whose indices these are.
                    charaDict[skillName].level = statsIndex >= 0 ? SaveManager.Instance.saveCell.Heroes[currentHero].stats[statsIndex].level : 0;
                }
            }
        }
    }

    /// <summary>
    /// Turns off the skin camera so it stops rendering while the shop is hidden.
    /// </summary>
    public override void CloseShop()
    {
        base.CloseShop();

        if (targetCamera)
            targetCamera.gameObject.SetActive(false);
    }

    public override void OpenShop()
    {
        base.OpenShop();

        if (SaveManager.Instance)
        {
            // Stat indices and levels are rebuilt only when the selected hero has changed since the
            // last open.
            if (currentHero != SaveManager.Instance.saveCell.CURRENT_HERO)
            {
                currentHero = SaveManager.Instance.saveCell.CURRENT_HERO;
                SetHeroStatsDictionary();
                // The rows then show the new hero's levels and next prices.
                for (int i = 0; i < AbilityShopItems.Length; i++)
                {
                    // A null row yields an empty key instead of being dereferenced.
                    string item = AbilityShopItems[i] ? AbilityShopItems[i].abilityTypeName.Replace(" ", "_").Replace("-", "_").Trim() : string.Empty;
                    if (charaDict.ContainsKey(item))
                        AbilityShopItems[i].SetAbility(charaDict[item].prices, charaDict[item].level);
                }
            }
        }
        else
            currentHero = 0;

        // Camera -> rawimage.texture
        SetCamera(targetCamera);
    }

    /// <summary>
    /// Ignores a null camera and keeps the previous one. Otherwise it shows the camera's render
    /// texture in skinImage and activates it; skinImage is not null-checked here.
    /// </summary>
    void SetCamera(Camera cam)
    {
        if (cam)
        {
            targetCamera = cam;

            skinImage.texture = targetCamera.targetTexture;
            targetCamera.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handles an upgrade request from an ability row. The price is prices[level], so a skill at
    /// level 0 pays price1 and one at level 3 pays price4. Nothing changes when the purchase fails,
    /// there is no MoneyController, or the name is not in charaDict.
    /// </summary>
    public void CheckUpgrade(UpgradableAbility ability)
    {
        string name = ability.abilityTypeName.Replace(" ", "_").Replace("-", "_").Trim();
        if (MoneyController.Instance != null && charaDict.ContainsKey(name) )
        {
            int price = charaDict[name].prices [charaDict[name].level];

            if (MoneyController.Instance.BuyItem(price))
            {
                ability.UpgradeAbility();
                // The in-memory level rises before the analytics call, so the reported ratio
                // already counts this purchase.
                charaDict[name].level++;
                AdsManager.Instance.Show("upgrade");
                if(SoundManager.Instance)
                      SoundManager.Instance.PlayOneShotSound(SoundType.BUY_ITEM);

                if (SaveManager.Instance)
                {
                    int statsCount = SaveManager.Instance.saveCell.Heroes[currentHero].stats.Count;
                    // Only the first saved stat whose normalized name matches is raised.
                    for (int i = 0; i < statsCount; i++)
                    {
                        if (SaveManager.Instance.saveCell.Heroes[currentHero].stats[i].name.Replace(" ", "_").Replace("-", "_").Trim().Equals(name))
                        {
                            SaveManager.Instance.saveCell.Heroes[currentHero].stats[i].level += 1;
                            break;
                        }
                    }
                    
                    // Persists the raised stat level right after the purchase.
                    SaveManager.Instance.SaveData();
                }

                // The second argument is the 1-based stat index, 0 for a skill with no saved stat.
                // 1f forces float division, so level 4 of 10 reports 0.4.
                AnalyticsPack.Analytics.Instance.events.BuyUpgrade(1, charaStatsDict.ContainsKey(name) ? charaStatsDict[name] + 1 : 0, 1f * charaDict[name].level / charaDict[name].maxLevel);

                // Listeners receive the raw, unnormalized ability name.
                if (ChangeItemNameAction != null)
                    ChangeItemNameAction(ability.abilityTypeName);
            }
        }
    }
}

/// <summary>
/// Balance and progress for one skill. values and prices hold ten entries by level, and level
/// counts the upgrades bought for the current hero.
/// </summary>
public class Characteristics
{
    public string name;
    public int[] prices;
    public int baseValue;
    public int[] values;
    public int level;
    public int maxLevel;
}
