/// <summary>
/// Two unit kinds; PERCENT comes first, so it is the default value 0.
/// </summary>
public enum UnitType
{
    PERCENT,
    UNIT
}
