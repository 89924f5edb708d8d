/*
 * Defines the serializable row shapes for the balance sheets, plus a persistent loader that reads
 * them through CloudBalance.ReadSheet in the Awake of the first instance. The Instance getter
 * reuses a loader found in the scene, or creates one on a new GameObject that is kept across scene
 * loads. Sheet names start from built-in defaults. When SheetsManager has a sheets list, its names
 * replace the defaults, except for the pupils sheet, which keeps its own. Mob, pupil and boss rows
 * fill dictionaries keyed by row index, only the first add_stats row is kept, and boss names are
 * appended in row order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MobCloudData
{
    public int level;
    public float health;
    public float damage;
}

[Serializable]
public class BossCloudData
{
    public int level;
    public float health;
    public float damage1;
    public float damage2;
    public float damage3;
}

[Serializable]
public class AddStatsCloudData
{
    /// <summary>
    /// These field defaults stay in effect when the add_stats sheet yields no rows, because
    /// spawnStats starts as a new instance.
    /// </summary>
    public int max_numbers = 7;
    public float min_distance = 20;
    public int health_potion_price = 1;
}

[Serializable]
public class BossNamesCloudData
{
    public string name = string.Empty;
}

/// <summary>
/// Singleton that loads balance tables once per run and survives scene loads; stats are keyed by
/// their row in the sheet, as the controllers pick them by boss kills held at the last row.
/// </summary>
public class BotsStatsLoader : MonoBehaviour
{
    private static BotsStatsLoader _instance;
    
    private string mobSheetName = "mobs";
    private string bossesSheetName = "bosses";
    private string pupilsSheetName = "pupils";
    private string spawnStatsSheetName = "add_stats";
    private string bossNamesSheetName = "boss_names";
    
    public Dictionary<int, MobCloudData> mobsStats = new Dictionary<int, MobCloudData>();
    public Dictionary<int, MobCloudData> pupilsStats = new Dictionary<int, MobCloudData>();
    public Dictionary<int, BossCloudData> bossesStats = new Dictionary<int, BossCloudData>();

    [HideInInspector] 
    public List<string> bossesNames = new List<string>();
    
    [HideInInspector] 
    public AddStatsCloudData spawnStats = new AddStatsCloudData();

    public static BotsStatsLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                // A loader already placed in a scene is reused before a new one is made.
                _instance = FindObjectOfType<BotsStatsLoader>();
                if (_instance == null)
                {
                    GameObject singleSpawnerInjector = new GameObject("BotsStatsLoader");
                    _instance = singleSpawnerInjector.AddComponent<BotsStatsLoader>();
                    // The new component's Awake runs inside AddComponent while _instance is still
                    // null, so it takes the first branch and loads the tables.
                    DontDestroyOnLoad(singleSpawnerInjector);
                }
            }
            return _instance;
        }
    }
    
    private void Awake()
    {
        // The first instance owns the tables (also when Instance found it before this Awake ran),
        // and any later copy destroys its own GameObject in the else branch.
        if (_instance == null || _instance == this)
        {
            _instance = this;
            // DontDestroyOnLoad is given the component, and Unity applies it to the GameObject the
            // component belongs to.
            DontDestroyOnLoad(this);

            if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
            {
                mobSheetName = SheetsManager.Instance.sheetsList.MobsSheet;
                bossesSheetName = SheetsManager.Instance.sheetsList.BossesSheet;
                spawnStatsSheetName = SheetsManager.Instance.sheetsList.AddStatsSheet;
                bossNamesSheetName = SheetsManager.Instance.sheetsList.BossNamesSheet;
            }
            // Init runs after the sheet names are overridden, so it reads the configured sheets.
            Init();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
    public void Init()
    {
        // A blank or whitespace-only name skips its sheet and leaves the matching collection
        // empty.
        if (mobSheetName.Trim().Length > 0)
        {
            MobCloudData[] mobsArr = CloudBalance.ReadSheet<MobCloudData>(CloudBalance.CloudBalanceId, mobSheetName);
            if (mobsArr != null && mobsArr.Length > 0)
            {
                for (int i = 0; i < mobsArr.Length; i++)
                {
                    // Keys are zero-based row positions, so the third row read is key 2. Init must
                    // run only once per loader, because Dictionary.Add throws on a key that is
                    // already present.
                    mobsStats.Add(i, mobsArr[i]);
                }
            }
        }
        
        if (pupilsSheetName.Trim().Length > 0)
        {
            MobCloudData[] mobsArr = CloudBalance.ReadSheet<MobCloudData>(CloudBalance.CloudBalanceId, pupilsSheetName);
            if (mobsArr != null && mobsArr.Length > 0)
            {
                for (int i = 0; i < mobsArr.Length; i++)
                {
                    pupilsStats.Add(i, mobsArr[i]);
                }
            }
        }
        
        if (bossesSheetName.Trim().Length > 0)
        {
            BossCloudData[] bossArr = CloudBalance.ReadSheet<BossCloudData>(CloudBalance.CloudBalanceId, bossesSheetName);
            if (bossArr != null && bossArr.Length > 0)
            {
                for (int i = 0; i < bossArr.Length; i++)
                {
                    bossesStats.Add(i, bossArr[i]);
                }
            }
        }
        
        if (spawnStatsSheetName.Trim().Length > 0)
        {
            AddStatsCloudData[] statsArr = CloudBalance.ReadSheet<AddStatsCloudData>(CloudBalance.CloudBalanceId, spawnStatsSheetName);
            if (statsArr != null && statsArr.Length > 0)
            {
                // Only the first row is used, and any further rows are ignored.
                spawnStats = statsArr[0];
            }
        }
        
        if (bossNamesSheetName.Trim().Length > 0)
        {
            BossNamesCloudData[] namesArr = CloudBalance.ReadSheet<BossNamesCloudData>(CloudBalance.CloudBalanceId, bossNamesSheetName);
            if (namesArr != null && namesArr.Length > 0)
            {
                for (int i = 0; i < namesArr.Length; i++)
                {
                    // Names are appended, so the list keeps sheet order and can hold duplicates.
                    bossesNames.Add(namesArr[i].name);
                }
            }
        }
    }
}
