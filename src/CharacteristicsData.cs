using System;
using UnityEngine;

/// <summary>
/// Class to save price character on level
/// </summary>
[Serializable]
public class CharacteristicsPricesCloudData
{
    public string name;
    public int price1;
    public int price2;
    public int price3;
    public int price4;
    public int price5;
    public int price6;
    public int price7;
    public int price8;
    public int price9;
    public int price10;
}

/// <summary>
/// Class to save characteristics level
/// </summary>
[Serializable]
public class CharacteristicsCloudData
{
    public string name;
    public int baseValue;
    public int value1;
    public int value2;
    public int value3;
    public int value4;
    public int value5;
    public int value6;
    public int value7;
    public int value8;
    public int value9;
    public int value10;
}
