using System;
using UnityEngine;

/// <summary>
/// Base class for all shop type
/// </summary>
public class Shop : MonoBehaviour
{
    /// <summary>
    /// link to main shop panel
    /// </summary>
    public GameObject shopPanel;
    public ShopType shopType;
    public ShopPanelMode panelMode;

    public Action<string> BoughtAction;
    public Action<int> ChangeItemAction;
    public Action<string> ChangeItemNameAction;
    public Action ShopInitAction;

    public string sheetName = string.Empty;

    string changedItem = string.Empty;

    private void Awake()
    {
    }

    /// <summary>
    /// Call on open shop form trigger
    /// </summary>
    public virtual void OpenShop()
    {
        if (shopPanel) {
            shopPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Call on close shop
    /// </summary>
    public virtual void CloseShop()
    {
        if (shopPanel) {
            shopPanel.SetActive(false);
        }
    }

    /// <summary>
    /// set current changed item
    /// </summary>
    public virtual void SetItem(string itemName)
    {
        changedItem = itemName;
        // Remembered per shop type under "<type>_changedItem" in PlayerPrefs.
        PlayerPrefs.SetString(shopType.ToString() + "_changedItem", changedItem);
    }

    /// <summary>
    /// Ini all items in shop
    /// </summary>
    public virtual void Init()
    {

    }
}

/// <summary>
/// Minimal sheet row with a name and a price.
/// </summary>
[Serializable]
public class CloudData
{
    public string name;
    public int price;
}
