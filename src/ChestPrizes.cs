/*
 * Serializable struct linking a chest type, SIMPLE or EXTRA, to a list of prize prefab entries.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ChestPrizes
{
    public ChestType chestType;
    public List<PrizesPrefabs> chestPrizes;
}
public enum ChestType
{
    SIMPLE, EXTRA
}
