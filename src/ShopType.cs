/// <summary>
/// Seven shop kinds; ShopHeaderButton passes one to the header's setShopAction.
/// </summary>
public enum ShopType
{
    SKINS,
    WEAPON,
    CHARACTERISTICS,
    HEROES,
    CONSUMABLES,
    TOTEM,
    MISSIONS
}
