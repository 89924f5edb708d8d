// Part of the stand-in for the Invector character-controller asset: a melee weapon with its attack and defense values.
public class vMeleeWeapon : vMeleeAttackObject
{
    public vMeleeType meleeType = vMeleeType.AttackAndDefense;
    /// <summary>Stamina one attack with this weapon costs.</summary>
    public float staminaCost = 20f;
    /// <summary>Percentage of the damage a block with this weapon takes off.</summary>
    public int defenseRate = 50;
    public bool breakAttack;
    public int recoilID;
}
