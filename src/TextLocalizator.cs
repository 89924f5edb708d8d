using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the Text it sits on in GameController's language, from the localization sheet; the text
/// found on it is the key. A key with no row for the language is shown as it is.
/// </summary>
public class TextLocalizator : MonoBehaviour
{
    private Text text;
    private string key;
    private string shown;

    private void Start()
    {
        text = GetComponent<Text>();
        if (GameController.Instance)
        {
            GameController.Instance.changeLanguageAction += Localize;
            Localize(GameController.Instance.language);
        }
    }

    private void Localize(Languages language)
    {
        // A text set by other code since the last change is the new key.
        if (text.text != shown) { key = text.text; }
        string sheetName = "localization";
        if (SheetsManager.Instance && SheetsManager.Instance.sheetsList)
            sheetName = SheetsManager.Instance.sheetsList.LocalizationSheet;
        shown = key;
        var rows = CloudBalance.ReadSheet<LocalizationCloudData>(CloudBalance.CloudBalanceId, sheetName);
        if (rows != null)
        {
            foreach (var row in rows)
            {
                if (row.key == key && row.language == language) { shown = row.text; }
            }
        }
        text.text = shown;
    }

    private void OnDestroy()
    {
        if (GameController.Instance) { GameController.Instance.changeLanguageAction -= Localize; }
    }
}
