/*
 * Serializable prize entry holding a type, a 0–1 chance, a prefab, and minimum and maximum integer
 * values.
 */
using UnityEngine;

[System.Serializable]
public struct BotPrize
{
    public PrizeType type;
    [Range(0, 1)]
    public float chance;
    public GameObject Prefab;
    public int minValue;
    public int maxValue;
}
