using System;

namespace Host
{
    /// <summary>The data files that ship with the game, beside its assembly.</summary>
    public static class GameData
    {
        public static string Path(string file) { return System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file); }
    }
}
