/// <summary>
/// Three shop panel modes, All, OnlyMenu and OnlyGame, valued 0 to 2.
/// </summary>
public enum ShopPanelMode
{
    All,
    OnlyMenu,
    OnlyGame
}
