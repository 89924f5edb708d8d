/// <summary>
/// Two animation kinds, Humanoid and Generic, with implicit values 0 and 1.
/// </summary>
public enum AnimationType
{
    Humanoid,
    Generic
}
