/// <summary>
/// Three prize kinds; NONE comes first, so it is the default value 0.
/// </summary>
public enum PrizeType
{
    NONE,
    GOLD,
    HEALTH_POTION
}
