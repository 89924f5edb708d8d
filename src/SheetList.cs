/*
 * ScriptableObject asset holding one configurable name per data sheet, each defaulting to a
 * lowercase name; editing the asset changes which name each field yields.
 */
using System;
using UnityEngine;

[Serializable]
public class SheetList : ScriptableObject
{
    public string MissionsSheet = "missions";
    public string WeaponsSheet = "weapons";
    public string SkinsSheet = "skins";
    public string SkillsSheet = "skills";
    public string SkillsPricesSheet = "skills_prices";
    public string MobsSheet = "mobs";
    public string BossesSheet = "bosses";
    public string HeroesSheet = "heroes";
    public string TotemsSheet = "totems";
    public string QuestsSheet = "quests";
    public string ConsumablesSheet = "consumables";
    public string BossNamesSheet = "boss_names";
    public string AddStatsSheet = "add_stats";
    public string LocalizationSheet = "localization";
    public string AdsSheet = "ads";
    public string VarsSheet  = "vars";
}
