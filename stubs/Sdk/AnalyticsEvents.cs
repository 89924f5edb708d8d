// Stand-in for the maker's analytics SDK: the events the game reports, each printed as one line "Analytics: <Event> <param=value ...>".
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace AnalyticsPack
{
    /// <summary>
    /// Turns each game event into one logged line. The line holds the event name, then its own
    /// name=value pairs (floats written in invariant culture), then every pair from the owner's
    /// engine parameters when both those and their dictionary are non-null. The Analytics owner
    /// given at construction is read again at each report.
    /// </summary>
    public class AnalyticsEvents
    {
        readonly Analytics owner;

        public AnalyticsEvents(Analytics owner)
        {
            this.owner = owner;
        }

        public void StartGame() { Report("StartGame"); }
        public void TapPlayGame(Menu menu) { Report("TapPlayGame", "menu", menu); }
        public void StartLevel(int level, int param) { Report("StartLevel", "level", level, "param", param); }
        public void Loselevel(int level) { Report("Loselevel", "level", level); }
        public void EscapeKill() { Report("EscapeKill"); }
        public void TapShop(Menu menu) { Report("TapShop", "menu", menu); }
        public void TapMainMenu(Menu menu) { Report("TapMainMenu", "menu", menu); }
        public void Settings(Menu menu) { Report("Settings", "menu", menu); }
        public void TapPrivacyPolicy(Menu menu) { Report("TapPrivacyPolicy", "menu", menu); }
        public void TapYouTube(Menu menu) { Report("TapYouTube", "menu", menu); }
        public void TapCrosspromo(Menu menu) { Report("TapCrosspromo", "menu", menu); }
        public void TapMoreGames(Menu menu) { Report("TapMoreGames", "menu", menu); }
        public void TapRateGame(Menu menu) { Report("TapRateGame", "menu", menu); }
        public void TapPause(Menu menu) { Report("TapPause", "menu", menu); }
        public void TapResume(Menu menu) { Report("TapResume", "menu", menu); }
        public void Impression(Menu menu) { Report("Impression", "menu", menu); }
        public void NoMoney(Menu menu) { Report("NoMoney", "menu", menu); }
        public void Reward(Menu menu, int type) { Report("Reward", "menu", menu, "type", type); }
        public void CompleteReward(Menu menu, int type) { Report("CompleteReward", "menu", menu, "type", type); }
        public void BuyItem(int itemType, int itemId) { Report("BuyItem", "item_type", itemType, "item_id", itemId); }

        public void BuyUpgrade(int upgradeType, int itemId, float progress)
        {
            Report("BuyUpgrade", "upgrade_type", upgradeType, "item_id", itemId, "progress", progress);
        }

        /// <summary>Prints the event with its own parameters (name, value pairs) and then the game's.</summary>
        void Report(string eventName, params object[] pairs)
        {
            var line = new StringBuilder("Analytics: ").Append(eventName);
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                line.Append(' ').Append(pairs[i]).Append('=').Append(Format(pairs[i + 1]));

            if (owner.engineParams != null)
            {
                Dictionary<string, string> gameParams = owner.engineParams.GetAllParams();
                if (gameParams != null)
                {
                    foreach (KeyValuePair<string, string> param in gameParams)
                        line.Append(' ').Append(param.Key).Append('=').Append(param.Value);
                }
            }
            Debug.Log(line.ToString());
        }

        static string Format(object value)
        {
            if (value is float f)
                return f.ToString(CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
