/*
 * A serializable save record for one consumable: its name, held amount, effect values, cap, price
 * and shop label.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableData
{
    public string name;
    public int amount;
    public string ability;
    public float units;
    public float percents;
    public int max;
    public int price;
    public string shop_name = string.Empty;
}
