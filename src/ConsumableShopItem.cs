#region Using Directives

using UnityEngine;
using System;
using UnityEngine.UI;

#endregion

//! Visual'noe predstavlenie obyektov vnutri magazina.
public class ConsumableShopItem : MonoBehaviour {
	//! Ссылка на компоннет Image.
	public Image ItemImage;
    //! Ссылка на текст цены.
    public Text PriceText;
    //! Ссылка на текст описавющий покупку.
    public Text ItemNameText;
    //! Ссылка на кнопку покупки предмета.
    public Button PriceButton;
    //! Компонент для поддержки локализации.
    private TextLocalizator textLocalizator;
    //! Ссылка на бар с количеством предметов.
    public Bar amountBar;
    //! Ссылка на текст с количеством предметов.
    public Text amountText;
    private Button[] buttons;
    [HideInInspector]
    public int maxBar;
    //! Ссылка на иконку монет.
	public Image GoldImage;
    //! Цена товара.
    [HideInInspector]
    public int price;
    //! Action, вызывающийся при нажатии на кнопку.
    public Action<ConsumableShopItem> tapToButton;
    //! Название товара.
    [HideInInspector]
    public string itemName = string.Empty;
    #region Initialization

    void Awake() {
        // Every active child button, not only PriceButton, forwards clicks to tapToButton. A
        // button inactive at this point never gets a listener, even if shown later.
        buttons = GetComponentsInChildren<Button>();
        if (buttons.Length > 0) {
            foreach (Button b in buttons) {
                if (b.gameObject.activeSelf) {
                    b.onClick.AddListener(ClickToButton);
                }
            }
        }
        if (ItemNameText && !textLocalizator) { textLocalizator = ItemNameText.GetComponent<TextLocalizator>(); }
    }
    #endregion

    void OnEnable() { }
    //! Метод вызывает делегат для установки предмета.
    void ClickToButton() {
        if (tapToButton != null) { tapToButton(this); }
    }

	#region UI
    //! Установить предмет.
    public void SetShopItem(int __price, string headerText, Sprite itemSprite = null, string shopName = "") {
		itemName = headerText;
        price = __price;
        if (PriceText) { PriceText.text = __price.ToString(); }
        if (ItemNameText) {
            // An empty shopName falls back to headerText, while itemName always keeps headerText.
            ItemNameText.text = (shopName.Length <= 0) ? headerText : shopName;
        }
        if (ItemImage) {
            // A null sprite hides the image instead of showing an empty one.
            if (itemSprite) {
                ItemImage.gameObject.SetActive(true);
                ItemImage.sprite = itemSprite;
            } else {
                ItemImage.gameObject.SetActive(false);
            }
        }
	}
    //! Установить количество предметов.
    public void SetAmount(int amount, int maxAmount = 0) {
        if (amountText) {
            // E.g. amount 3 with maxAmount 5 gives "3/5"; a maxAmount of 0 or less gives just "3".
            amountText.text = amount + ((maxAmount <= 0) ? string.Empty : ("/" + maxAmount));
        }
        if (amountBar) {
            amountBar.Initialize();
            // A non-positive maxAmount zeroes both the bar's maximum and its fill.
            if (maxAmount > 0) {
                amountBar.MaxValue = maxAmount;
                amountBar.Fill = amount;
            } else {
                amountBar.MaxValue = 0;
                amountBar.Fill = 0;
            }
        }
    }
    //! Установить иконку монет.
    public void SetValutIcon(Sprite valutIcon) {
        if (GoldImage) {
            // A null icon hides the coin image; the sprite is still cleared.
            GoldImage.gameObject.SetActive(valutIcon != null);
            GoldImage.sprite = valutIcon;
        }
    }
    //! Установить размер бара.
    public void SetAmountBar(int maxValue) {
        if (amountBar) {
            amountBar.Initialize();
            amountBar.MaxValue = maxValue;
            // A bar with no positive maximum is hidden.
            amountBar.gameObject.SetActive(maxValue > 0);
        }
    }
    //! Установить количество заполненных баров.
    public void SetBar(int fillAmount) {
        if (amountBar) {
            // Reshows the bar only if an earlier call gave it a positive maximum.
            if (!amountBar.gameObject.activeSelf && amountBar.MaxValue > 0) { amountBar.gameObject.SetActive(true); }
            amountBar.Fill = fillAmount;
        }
    }
    #endregion
}
