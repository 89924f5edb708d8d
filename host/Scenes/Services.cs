/*
 * Builds the services prefab once: a root with save, sheets, analytics, ads and game controller
 * components. The save cell is filled from SaveCell.json, and the sheets manager's hidden fields
 * are set by reflection. Later calls return the stored prefab.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The prefab that WorldInit keeps across scenes: save, balance sheets, analytics, ads and the language.</summary>
    public static class Services
    {
        static GameObject prefab;

        public static GameObject Prefab()
        {
            if (prefab != null) return prefab;
            prefab = EngineLoop.Prefab(() =>
            {
                GameObject root = Make.Object("Services");

                SaveManager save = Make.Add<SaveManager>("SaveManager", root.transform);
                // The asset is overwritten from the JSON file's text; File.ReadAllText throws if
                // the file is missing.
                save.saveCell = Make.Asset<SaveCell>(cell => JsonUtility.FromJsonOverwrite(File.ReadAllText(GameData.Path("SaveCell.json")), cell));

                SheetsManager sheets = Make.Add<SheetsManager>("SheetsManager", root.transform);
                GameObject sheetsPanel = Make.Ui("SheetsLoadingPanel", root.transform);
                // These are non-public serialized fields, so they are written via Set.
                Set(sheets, "loadingPanel", sheetsPanel);
                Set(sheets, "charText", Make.Text("SheetsText", sheetsPanel.transform));
                Set(sheets, "bookId", CloudBalance.CloudBalanceId);
                sheets.sheetsList = Make.Asset<SheetList>();

                GameObject analytics = Make.Object("Analytics", root.transform);
                analytics.AddComponent<AnalyticsPack.Analytics>().engineParams = new AnalyticsPack.EventsEscape();
                analytics.AddComponent<AnalyticsManager>();
                Make.Add<AdsManager>("AdsManager", root.transform);
                // GameController.Instance is set when this object's GameController wakes.
                Make.Add<GameController>("GameController", root.transform);
                return root;
            });
            return prefab;
        }

        /// <summary>Fills a [SerializeField] field as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            // Finds a public or non-public instance field on the target's runtime type; a name
            // that does not exist gives null, and the SetValue call then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
