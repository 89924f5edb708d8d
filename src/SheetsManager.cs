/*
 * Shows a loading panel and a text log of startup data loading. Ad initialization results and
 * spreadsheet results each append status lines. The panel hides when ads report in, or when sheet
 * data for the configured book arrives after ads have reported. Restart shows the panel and
 * reloads scene 0, and Reward replaces the log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SheetsManager : MonoBehaviour
{
    [SerializeField] GameObject loadingPanel;
    [SerializeField] Text charText;
    [SerializeField] string bookId;
    public SheetList sheetsList;

    public static SheetsManager Instance { get; private set; }

    private bool adsLoaded;
    private bool balanceLoaded;

    void Awake()
    {
        // The last instance to wake overwrites the static, and duplicates are not checked.
        Instance = this;
    }

    void Start()
    {
        charText.text = "Загрузка данных..\n";     
    }

    void OnEnable()
    {
        loadingPanel.SetActive(true);
        // The listener is removed in OnDisable, so a disabled manager gets no ad callbacks.
        AdsInitializer.AddOnLoadListener(OnAdsLoad);
    }

    void OnDisable()
    {
        AdsInitializer.RemoveOnLoadListener(OnAdsLoad);
    }

    private void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : 
                              "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        loadingPanel.SetActive(false);
    }

    void OnLoad(string id, bool succsess)
    {
        // Callbacks for any other book id are ignored entirely.
        if (id == bookId)
        {
            // A null array means no data; the success flag only picks whether the message names
            // the cloud or the file.
            var array = CloudBalance.ReadSheet<CharInfo>(bookId, "characters");
            if (array != null)
            {
                charText.text += (succsess) ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" :
                                             "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";

                // Writes one line per row: index, name, age in parentheses and health in red, for
                // example "0 - Bob (30) 100".
                for (int i = 0; i < array.Length; i++)
                    charText.text += i + " - " + array[i].name + " (" + array[i].age + ") <color=red>" + array[i].health + "</color>\n";
            }
            else
                charText.text += (succsess) ? "Облако доступно\nДанных нет\n" : 
                                             "<color=red>Облако недоступно</color>\nДанных в файле нет\n";

            balanceLoaded = true;

            // Hides the panel only if ads have already reported; otherwise OnAdsLoad hides it
            // later.
            if (adsLoaded)
                loadingPanel.SetActive(false);
        }
    }

    [Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    public void Restart()
    {
        // Shows the panel before the load so it covers the scene switch.
        loadingPanel.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }


    public void Reward()
    {
        // Replaces the whole log instead of appending to it.
        charText.text = "Reward\n";
    }
}
