/// <summary>
/// Chest states, numbered from zero in the order listed.
/// </summary>
public enum ChestState
{
    CLOSE,
    OPENS,
    FULL,
    EMPTY,
    DOWN
}
