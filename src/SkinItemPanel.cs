#region Using Directives

using UnityEngine;
using System;
using UnityEngine.UI;

#endregion

//! Visual'noe predstavlenie obyektov vnutri magazina.
public class SkinItemPanel : MonoBehaviour {
	//! Ссылка на компоннет Image.
	public RawImage itemImage;
    //! Ссылка на текст цены.
    public Text PriceText;
    //! Ссылка на текст описавющий покупку.
    public Text ItemNameText;
    //! Ссылка на кнопку покупки предмета.
    public Button PriceButton;
    private Image buttonBackImage;
    private Button[] buttons;
    //! Компонент для поддержки локализации.
    private TextLocalizator textLocalizator;
    [Header("Sprites for buttons:")]
    //! Ссылка на спрайт, отвечающий за то, что предмет выбран.
    public Sprite changedSprite;
    //! Ссылка на спрайт, отвечающий за то, что предмет не куплен.
    public Sprite standartSprite;
    //! Ссылка на спрайт, отвечающий за то, что предмет куплен.
    public Sprite boughtedSprite;
    //! Ссылка на карябку, отвечающую за то, что предмет выбран.
    public GameObject ChangedSprite;
    //! Ссылка на иконку монет.
	public GameObject GoldImage;
    //! Был ли предмет куплен.
    private bool isBought;
    //! Был ли выбран предмет.
    private bool isChanged;
    //! Action, вызывающийся при нажатии на кнопку.
    public Action<SkinItemPanel> tapToButton;
    //! Название предмета.
    [HideInInspector]
    public string itemName = string.Empty;
    //! Тип магазина.
    [HideInInspector]
    public ShopType shopType = ShopType.SKINS;
    #region Initialization

    void Awake() {
        buttons = GetComponentsInChildren<Button>();
        if (PriceButton) { buttonBackImage = PriceButton.image; }
        // Every active child button forwards clicks to tapToButton; buttons inactive here are
        // never wired.
        if (buttons.Length > 0) {
            foreach (Button b in buttons) {
                if (b.gameObject.activeSelf) {
                    b.onClick.AddListener(ClickToButton);
                }
            }
        }
        // The selected marker starts hidden until SetChanged shows it.
        if (ChangedSprite) { ChangedSprite.SetActive(false); }
        if (ItemNameText) { textLocalizator = ItemNameText.GetComponent<TextLocalizator>(); }
    }
    #endregion

    void OnEnable() {
        // Only bought items are refreshed; unbought ones keep their price label.
        if (isBought) { SetChanged(isChanged); }
    }
    //! Метод вызывает делегат, для установки предмета.
    void ClickToButton() {
        if (tapToButton != null) { tapToButton(this); }
    }

	#region UI
    //! Пометить предмет, как купленный.
    public void SetChanged(bool __isChanged) {
		if (GoldImage) { GoldImage.SetActive(false); }
		isChanged = __isChanged;
        if (PriceText) {
            // "BOUGHT" marks an owned item, and "SELECTED" marks the one in use.
            PriceText.text = (!__isChanged) ? "BOUGHT" : "SELECTED";
            if (buttonBackImage) {
                if (__isChanged && changedSprite) {
                    buttonBackImage.sprite = changedSprite;
                } else if (boughtedSprite) {
                    buttonBackImage.sprite = boughtedSprite;
                }
            }
        }
        // Disables only PriceButton, so other wired child buttons still call tapToButton.
        if (PriceButton) { PriceButton.interactable = !__isChanged; }
        if (ChangedSprite) { ChangedSprite.SetActive(__isChanged); }
    }
    //! Установить предмет.
    public void SetShopItem(ShopType type, int price, string headerText, string item = "", bool __isBought = false, bool isChanged = false) {
        // itemName takes the item key, not the displayed headerText.
        itemName = item;
        // Overwrites the SKINS default.
        shopType = type;
        isBought = __isBought;
        if (PriceText) {
			if (isBought) {
                SetChanged(isChanged);
			}
			else {
				PriceText.text = price.ToString();
				if (buttonBackImage && standartSprite) {
					buttonBackImage.sprite = standartSprite;
				}
			}
        }
        if (ItemNameText) {
            ItemNameText.text = headerText.ToString();
        }
        // The coin icon is shown only for items not yet bought.
        if (GoldImage) { GoldImage.SetActive(!isBought); }
    }
    #endregion
}
