/// <summary>
/// Twelve sound kinds, numbered 0 to 11 in declaration order.
/// </summary>
public enum SoundType
{
    CLICK_BUTTON,
    BUY_ITEM,
    PICK_WEAPON,
    MONEY,
    LOSE,
    LITTLE_HEALTH,
    LITTLE_ENDURANCE,
    HITTING,
    CHEST,
    BOT_HIT,
    BOT_DEATH,
    START_GAME
}
