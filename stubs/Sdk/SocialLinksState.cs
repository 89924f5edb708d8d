// Stand-in for the maker's remote settings SDK: whether the social links show, read from the settings file that ships with the game.
using System;

public static class SocialLinksState
{
    /// <summary>Raised with the new state when the YouTube link is turned on or off.</summary>
    public static event Action<bool> OnResetYoutube;

    /// <summary>The settings file's "youtubeEnabled".</summary>
    public static bool Youtube
    {
        get
        {
            return (bool?)ShippedFiles.Settings()["youtubeEnabled"] ?? false;
        }
    }
}
