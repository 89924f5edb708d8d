/*
 * Fills a legend grid from legendDataArray: the first entry is written into ItemPrefab itself, and
 * each later entry into a new copy parented under GridLayout. Nothing happens when the array is
 * empty or either reference is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegendController : MonoBehaviour
{
    public GridLayoutGroup GridLayout;

    public LegendItem ItemPrefab;

    public LegendData[] legendDataArray;

    private void Awake()
    {
        if (legendDataArray.Length > 0 && GridLayout && ItemPrefab)
        {
            for (var i = 0; i < legendDataArray.Length; i++)
            {
                if (i != 0)
                {
                    var item = Instantiate(ItemPrefab, GridLayout.transform);
                    item.SetData(legendDataArray[i]);
                }
                else
                {
                    ItemPrefab.SetData(legendDataArray[i]);
                }
            }
        }
    }
}
