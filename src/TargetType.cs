/// <summary>
/// Three target kinds; CAPTURE comes first, so it is the default value 0.
/// </summary>
public enum TargetType
{
    CAPTURE,
    DESTROY,
    REACH
}
