/*
 * Pairs a consumable's name with its icon sprite, editable as serialized data.
 */
using UnityEngine;

[System.Serializable]
public struct ConsumablesIcons
{
    public string name;
    public Sprite sprite;
}
