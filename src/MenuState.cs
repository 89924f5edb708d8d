/// <summary>
/// Nine menu states, numbered 0 to 8 in declaration order, with Game as 0.
/// </summary>
public enum MenuState
{
    Game,
    FirstScreen,
    Shop,
    Missions,
    Loading,
    Pause,
    Minimap,
    Quest,
    WinLose
}
