using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>Plays typed commands through the host, in its own process and save folder, as a player would.</summary>
    public sealed class Play : IDisposable
    {
        public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public Play()
        {
            Directory.CreateDirectory(DataPath);
        }

        /// <summary>More environment for the game, e.g. BALANCE_PATH for another balance book.</summary>
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string>();

        /// <summary>Copies the shipped balance book with each file edited, points the game at it and returns its folder.</summary>
        public string UseBook(Func<string, string> edit)
        {
            string from = Path.Combine(AppContext.BaseDirectory, "Balance"), book = Path.Combine(DataPath, "Balance");
            Directory.CreateDirectory(Path.Combine(book, "balance"));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.WriteAllText(file.Replace(from, book), edit(File.ReadAllText(file)));
            Environment["BALANCE_PATH"] = book;
            return book;
        }

        public string SavePath { get { return Path.Combine(DataPath, "data.json"); } }
        public string PrefsPath { get { return Path.Combine(DataPath, "playerprefs.json"); } }

        /// <summary>Starts the game, types the commands and returns all it printed.</summary>
        public string Run(params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
            foreach (var pair in Environment) info.Environment[pair.Key] = pair.Value;
            using (Process p = Process.Start(info))
            {
                var stdout = p.StandardOutput.ReadToEndAsync();
                var stderr = p.StandardError.ReadToEndAsync();
                foreach (string c in commands) p.StandardInput.WriteLine(c);
                p.StandardInput.Close();
                p.WaitForExit();
                return stdout.Result + stderr.Result;
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); }
            catch (IOException) { }
        }
    }
}
