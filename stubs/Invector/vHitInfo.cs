// Part of the stand-in for the Invector character-controller asset: a melee hit, as the hit events hand it on.
public class vHitInfo
{
}
