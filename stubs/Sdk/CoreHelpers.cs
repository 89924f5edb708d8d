// Stand-in for the maker's core SDK: whether this build runs with ads, read from the settings file that ships with the game.
public static class CoreHelpers
{
    /// <summary>
    /// The settings file's "ads". With ads on, the totems show the ad-backed buy button; with
    /// them off, the one that buys for coins. The stand-in shows no ads, so the shipped file
    /// says false.
    /// </summary>
    public static bool Ads
    {
        get { return (bool?)ShippedFiles.Settings()["ads"] ?? false; }
    }
}
