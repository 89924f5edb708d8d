/*
 * Thirteen members valued 0 to 12 in declared order, UNARMED first.
 */
using UnityEngine;

public enum Weapon
{
	UNARMED,TWOHANDSWORD,TWOHANDSPEAR,TWOHANDAXE,TWOHANDBOW,TWOHANDCROSSBOW,
	STAFF,ARMED,RELAX,RIFLE,TWOHANDCLUB,SHIELD, ARMEDSHIELD
}
