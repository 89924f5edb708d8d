/// <summary>
/// The three door kinds, numbered zero to two as listed.
/// </summary>
public enum DoorType
{
    SIMPLE,
    ONE_SIDE,
    KEY
}
