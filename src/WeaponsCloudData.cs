/*
 * Serializable record of one weapon's stats, price, durability and bought flag, holding no logic
 * of its own.
 */
using UnityEngine;

[System.Serializable]
public class WeaponsCloudData
{
    public string name;
    public int price;
    public float firstAttack;
    public float secondAttack;
    public float thirdAttack;
    public float firstAttackEndurance;
    public float secondAttackEndurance;
    public float thirdAttackEndurance;
    public float shopMobility;
    public float shopDamage;
    public float durability;
    /// <summary>
    /// Unity serialization matches fields by name, so renaming this changes its stored key.
    /// </summary>
    public float max_durability;
    public bool isBought;
}
