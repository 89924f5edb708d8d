/*
 * Asset holding saved progress: money, the selected hero index, and hero, weapon, totem and
 * consumable arrays.
 */
using System;

[Serializable]
public class SaveCell : UnityEngine.ScriptableObject
{
	public int MONEY;
	public HeroesData[] Heroes;
	public int CURRENT_HERO;
	public WeaponData[] Weapons;
	public TotemData[] Totems;
	public ConsumableData[] Consumables;
}
