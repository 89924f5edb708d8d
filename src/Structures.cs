/*
 * Plain serializable structs holding weapon state and durability, a right and left melee weapon
 * pair, and a named sprite icon.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save these public fields and show them in the inspector.
/// </summary>
[Serializable]
public struct WeaponData
{
    public int state;
    public String name;
    public float durability;
    public float max_durability;
}

[Serializable]
public struct WeaponPair
{
    public vMeleeWeapon rightWeapon;
    public vMeleeWeapon leftWeapon;
}

[Serializable]
public struct WeaponSprite
{
    public String name;
    public Sprite icon;
}
