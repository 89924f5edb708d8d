using System;

namespace Host
{
    /// <summary>The Unity player's part: loads scene 0, runs the loop and reads the player's touches from standard input.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new GameHost(Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!host.Run(line)) break;
        }
    }
}
