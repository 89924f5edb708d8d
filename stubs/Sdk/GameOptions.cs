// Stand-in for the maker's remote settings SDK: named numbers, read from the "delays" object of the settings file that ships with the game.
public static class GameOptions
{
    /// <summary>
    /// The number under name, or 0 when there is none. The game always passes false as the
    /// second argument, and nothing shows what true would change: it is not used.
    /// </summary>
    public static float GetDelay(string name, bool option)
    {
        return (float?)ShippedFiles.Settings()["delays"]?[name] ?? 0f;
    }
}
