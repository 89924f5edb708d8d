// Stand-in for the maker's cloud SDKs: where the files that ship with the game in place of the cloud are found.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The folder "Balance" beside the game's assembly, or the folder named by $BALANCE_PATH. It
/// holds the remote settings (settings.json) and a folder per balance book, a CSV file a sheet.
/// Files are read on every call, so a changed file is seen at once.
/// </summary>
static class ShippedFiles
{
    static string missingReported;

    public static string Root
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("BALANCE_PATH");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppContext.BaseDirectory, "Balance");
            return path;
        }
    }

    /// <summary>The settings file, or an empty object (reported once) when there is none.</summary>
    public static JObject Settings()
    {
        string file = Path.Combine(Root, "settings.json");
        if (!File.Exists(file))
        {
            if (missingReported != file)
            {
                missingReported = file;
                Debug.LogWarning("No remote settings file at " + file);
            }
            return new JObject();
        }
        return JObject.Parse(File.ReadAllText(file));
    }
}
