/*
 * Pairs a legend description with its map mark sprite, as serialized data.
 */
using UnityEngine;

[System.Serializable]
public struct LegendData
{
    public string description;
    public Sprite mapmark;
}
