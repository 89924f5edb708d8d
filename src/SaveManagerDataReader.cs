/*
 * On Awake, this takes sheet names from SheetsManager when its list exists, then reads the cloud
 * balance sheets, given a SaveManager with a save cell. It then initializes the shop. Heroes are
 * written to disk at once, but totems and consumables are only set in memory here and wait for the
 * next SaveData. heroeDictionary indexes hero rows by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Seeds heroes, skins, skills, totems and consumables from the balance sheets into the save cell,
/// but only for parts of the save that are still empty.
/// </summary>
public class SaveManagerDataReader : MonoBehaviour
{
    public ShopController shopController;

    /// <summary>
    /// These defaults stay in use when SheetsManager or its list is absent.
    /// </summary>
    private string SkinsSheet = "shop_skins";

    private string HeroesSheet = "heroes";
    private string SkillsSheet = "shop_skills";

    private string TotemsSheet = "totems";

    private string ConsumablesSheet = "consumables";

    Dictionary<string, HeroesCloudData> heroeDictionary = new Dictionary<string, HeroesCloudData>();


    private void Awake()
    {
        if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
        {
            HeroesSheet = SheetsManager.Instance.sheetsList.HeroesSheet;
            SkillsSheet = SheetsManager.Instance.sheetsList.SkillsSheet;
            SkinsSheet = SheetsManager.Instance.sheetsList.SkinsSheet;
            TotemsSheet = SheetsManager.Instance.sheetsList.TotemsSheet;
            ConsumablesSheet = SheetsManager.Instance.sheetsList.ConsumablesSheet;
        }

        if (SaveManager.Instance && SaveManager.Instance.saveCell != null)
            ReadData();
    }

    private void ReadData()
    {
        HeroesCloudData[] heroesDatas = null;

        if (CloudBalance.CloudBalanceId != null)
        {
            heroesDatas = CloudBalance.ReadSheet<HeroesCloudData>(CloudBalance.CloudBalanceId, HeroesSheet);

            for (int i = 0; i < heroesDatas.Length; i++)
            {
                // Null rows and repeated names are skipped, so the first row for each name wins.
                if (heroesDatas[i] != null && !heroeDictionary.ContainsKey(heroesDatas[i].name))
                {
                    heroeDictionary.Add(heroesDatas[i].name, heroesDatas[i]);
                }
            }
        }

        // Heroes are rebuilt whenever the save holds none, which includes the empty array that
        // ClearData leaves. This happens only if the hero sheet was read.
        if (SaveManager.Instance.saveCell.Heroes.Length == 0 && heroesDatas != null)
        {
            SaveManager.Instance.saveCell.Heroes = new HeroesData[heroesDatas.Length];
            // Null sheet rows leave null slots here; they are dropped after this loop.
            for (int i = 0; i < heroesDatas.Length; i++)
                if (heroesDatas[i] != null)
                {
                    var heroData = new HeroesData();
                    heroData.heroName = heroesDatas[i].name;
                    heroData.cloudData = heroesDatas[i];

                    // Heroes with price 0 start out bought.
                    heroData.isBought = heroesDatas[i].price == 0;
                    SaveManager.Instance.saveCell.Heroes[i] = heroData;
                }
            // Example: rows A, null, B fill the array as A, null, B, and FindAll compacts it to A,
            // B.
            SaveManager.Instance.saveCell.Heroes = System.Array.FindAll(SaveManager.Instance.saveCell.Heroes, hero => hero != null);


            // Skins and skills are read only inside this branch, so a save that already has heroes
            // never picks up their sheets.
            SkinCloudData[] skinsDatas =
                CloudBalance.ReadSheet<SkinCloudData>(
                    CloudBalance.CloudBalanceId, SkinsSheet);
            CharacteristicsCloudData[] statCloudDatas =
                CloudBalance.ReadSheet<CharacteristicsCloudData>(CloudBalance.CloudBalanceId, SkillsSheet);

            var stats = new List<CharacteristicData>();
            // Each skills row becomes a stat at level 0 with an empty skin; each hero then gets
            // its own copies below.
            for (int i = 0; i < statCloudDatas.Length; i++)
            {
                var stat = new CharacteristicData();
                stat.name = statCloudDatas[i].name;
                stat.skin = string.Empty;
                stat.level = 0;
                stats.Add(stat);
            }

            int length = SaveManager.Instance.saveCell.Heroes.Length;
            for (int i = 0; i < length; i++)
            {
                SaveManager.Instance.saveCell.Heroes[i].currentSkin = 0;
                SaveManager.Instance.saveCell.Heroes[i].currentWeapon = 0;
                // Each hero gets a new list of its own SkinCloudData copies, so marking a skin
                // bought for one hero leaves the others alone.
                SaveManager.Instance.saveCell.Heroes[i].skins = new List<SkinCloudData>(skinsDatas).ConvertAll(skin => new SkinCloudData { name = skin.name, price = skin.price, isBought = skin.isBought });
                // Only the first hero after compaction gets its first skin bought.
                if (SaveManager.Instance.saveCell.Heroes[i].skins.Count > 0 && i == 0)
                {
                    SaveManager.Instance.saveCell.Heroes[i].skins[0].isBought = true;
                }

                // The CharacteristicData objects are copied the same way, so levelling a stat on
                // one hero leaves the other heroes' levels alone.
                SaveManager.Instance.saveCell.Heroes[i].stats = stats.ConvertAll(stat => new CharacteristicData { name = stat.name, skin = stat.skin, level = stat.level });
            }

            SaveManager.Instance.SaveData();
        }


        // ClearData keeps the Totems array's length, so totems are reseeded only when that array
        // is empty.
        if (SaveManager.Instance.saveCell.Totems.Length == 0)
        {
            var totemsDatas =
                CloudBalance.ReadSheet<TotemCloudData>(CloudBalance.CloudBalanceId, TotemsSheet);
            if (totemsDatas != null && totemsDatas.Length > 0)
            {
                SaveManager.Instance.saveCell.Totems = new TotemData[totemsDatas.Length];
                for (int i = 0; i < totemsDatas.Length; i++)
                {
                    var totem = new TotemData();
                    totem.totem = totemsDatas[i].name;
                    // The sheet's time becomes maxTime, and the running time starts at 0.
                    totem.maxTime = totemsDatas[i].time;
                    totem.time = 0;
                    totem.value = totemsDatas[i].value;
                    SaveManager.Instance.saveCell.Totems[i] = totem;
                }
            }
        }


        // Consumables are seeded the same way when the save holds none (ClearData leaves them null).
        if (SaveManager.Instance.saveCell.Consumables == null || SaveManager.Instance.saveCell.Consumables.Length == 0)
        {
            var consumablesDatas =
                CloudBalance.ReadSheet<ConsumablesCloudData>(CloudBalance.CloudBalanceId, ConsumablesSheet);
            // A null result leaves consumables unchanged. An empty result stores an empty array,
            // which is checked again on the next run.
            if (consumablesDatas != null)
            {
                SaveManager.Instance.saveCell.Consumables = new ConsumableData[consumablesDatas.Length];
                for (int i = 0; i < consumablesDatas.Length; i++)
                {
                    var consumable = new ConsumableData();
                    consumable.name = consumablesDatas[i].name;
                    consumable.ability = consumablesDatas[i].ability;
                    consumable.units = consumablesDatas[i].units;
                    consumable.percents = consumablesDatas[i].percents;
                    consumable.max = consumablesDatas[i].max;
                    // The int cast drops any fractional part of the sheet price.
                    consumable.price = (int)consumablesDatas[i].price;
                    consumable.shop_name = consumablesDatas[i].shop_name;
                    SaveManager.Instance.saveCell.Consumables[i] = consumable;
                }
            }
        }


        // The shop is initialized after any seeding, so it sees the seeded data. It is not reached
        // when Awake skips ReadData.
        if (shopController != null)
        {
            shopController.Initialize();
        }
    }
}
