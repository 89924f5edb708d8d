/*
 * Shows one LegendData as a description Text and a map-mark Image, finding either one among its
 * children, inactive ones included, when it is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegendItem : MonoBehaviour
{
    public Text descriptionText;

    public Image mapMarkImage;

    private void Awake()
    {
        CheckElements();
    }

    private void CheckElements()
    {
        if (!descriptionText)
        {
            descriptionText = GetComponentInChildren<Text>(true);
        }

        if (!mapMarkImage)
        {
            mapMarkImage = GetComponentInChildren<Image>(true);
        }
    }

    public void SetData(LegendData data)
    {
        // The lookup repeats here so that an item whose Awake has not run still finds its
        // elements.
        CheckElements();

        if (descriptionText)
        {
            descriptionText.text = data.description;
        }

        if (mapMarkImage)
        {
            mapMarkImage.sprite = data.mapmark;
        }
    }
}
