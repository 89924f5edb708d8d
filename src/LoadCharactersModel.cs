/*
 * Serializable data shapes for hero saves and cloud balance rows. HeroesData holds one hero's
 * purchase state, selected skin and weapon indices, and stats, whose names and levels the upgrade
 * shop matches and raises.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CharacteristicData
{
    public string name;
    public int level;
    public string skin;
}

[Serializable]
public class ConsumablesCloudData
{
    public string name;
    public float price;
    public string description;
    public string ability;
    public float units;
    public float percents;
    public int max;
    public string shop_name;
}

[Serializable]
public class HeroesCloudData
{
    public string name;
    public int price;
    public string description;
}

[Serializable]
public class HeroesData
{
    public string heroName;
    public HeroesCloudData cloudData;
    public bool isBought;
    /// <summary>
    /// Index into skins.
    /// </summary>
    public int currentSkin;
    public int currentWeapon;
    public List<SkinCloudData> skins;
    public List<CharacteristicData> stats;    
}
