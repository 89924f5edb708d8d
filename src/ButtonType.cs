/// <summary>
/// Four button kinds, numbered 0 to 3 from the explicit SPRINT = 0.
/// </summary>
public enum ButtonType
{
    SPRINT = 0,
    DEFENSE,
    TARGET,
    REBOUND
}
