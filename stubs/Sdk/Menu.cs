// Stand-in for the maker's analytics SDK: the screens an event is reported from.
namespace AnalyticsPack
{
    public enum Menu
    {
        MainMenu,
        ShopWindow,
        NoMoneyWindow,
        GameWindow,
        SettingsWindow,
        PauseWindow,
        LoseWindow
    }
}
