/// <summary>
/// The four door states, numbered zero to three as listed.
/// </summary>
public enum DoorState
{
    CLOSED,
    OPENED,
    LOCKED,
    MOVING_OPENED
}
