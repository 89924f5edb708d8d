// Stand-in for the maker's remote settings SDK: whether the social links show, read from the settings file that ships with the game.
using System;

public static class SocialLinksState
{
    static bool? youtube;

    /// <summary>Raised with the new state when the YouTube link is turned on or off.</summary>
    public static event Action<bool> OnResetYoutube;

    /// <summary>The settings file's "youtubeEnabled" until ResetYoutube changes it.</summary>
    public static bool Youtube
    {
        get
        {
            if (youtube.HasValue)
                return youtube.Value;
            return (bool?)ShippedFiles.Settings()["youtubeEnabled"] ?? false;
        }
    }

    /// <summary>Turns the YouTube link on or off, as a fresh remote setting would, and tells the listeners.</summary>
    public static void ResetYoutube(bool state)
    {
        youtube = state;
        if (OnResetYoutube != null)
            OnResetYoutube(state);
    }
}
