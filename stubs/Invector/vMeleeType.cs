// Part of the stand-in for the Invector character-controller asset: what a melee weapon is for.
public enum vMeleeType
{
    OnlyDefense,
    OnlyAttack,
    AttackAndDefense
}
