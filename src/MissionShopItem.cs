#region Using Directives

using UnityEngine;
using System;
using UnityEngine.UI;

#endregion

//! Visual'noe predstavlenie obyektov vnutri magazina.
public class MissionShopItem : MonoBehaviour {
	//! Ссылка на компоннет Image.
	public Image itemImage;
    //! Ссылка на текст цены.
    public Text PriceText;
    //! Ссылка на текст описавющий покупку.
    public Text ItemNameText;
    //! Ссылка на кнопку покупки предмета.
    public Button PriceButton;
    //! Компонент для поддержки локализации.
    private TextLocalizator textLocalizator;
    private Image buttonBackImage;
    private Button[] buttons;
	//! Ссылка на иконку монет.
    public GameObject GoldImage;
    //! Цена миссии.
    [HideInInspector]
    public int missionPrice;
    //! Была ли куплена миссия.
    private bool isBought;
    //! Выбрана ли была миссия.
    private bool isChanged;
    //! Action для вызова при нажатии на кнопку.
    public Action<MissionShopItem> tapToButton;
    //! Название миссии.
    [HideInInspector]
    public string itemName = string.Empty;
    //! ID миссии.
    [HideInInspector]
    public int itemID = -1;

    public bool IsBought {
        get { return isBought; }
    }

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
        if (ItemNameText && !textLocalizator) { textLocalizator = ItemNameText.GetComponent<TextLocalizator>(); }
    }
    #endregion

    void OnEnable() {
        // Reapplies the label on enable: a bought mission shows "START" instead of its price.
        if (PriceText) { PriceText.text = (!isBought) ? missionPrice.ToString() : "START"; }
    }
    //! Метод вызывает делегат для установки миссии.
    void ClickToButton() {
        if (tapToButton != null) { tapToButton(this); }
    }

	#region UI
    //! Установить куплена ли эта миссия.
    public void SetBoughted() {
        // One-way: only SetShopItem can clear the bought state.
        isBought = true;
        if (PriceText) { PriceText.text = "START"; }
        // isBought is true here, so the coin icon is always hidden.
        if (GoldImage) { GoldImage.SetActive(!isBought); }
    }
    //! Установить миссию.
    public void SetShopItem(int price, string headerText, int id, bool __isBought = false, Sprite sprite = null) {
        // itemID stays -1 until this is called.
        itemID = id;
        itemName = headerText;
        isBought = __isBought;
        missionPrice = price;
        if (PriceText) { PriceText.text = (!isBought) ? price.ToString() : "START"; }
        if (ItemNameText) { ItemNameText.text = headerText.ToString(); }
        if (GoldImage) { GoldImage.SetActive(!isBought); }
        if (itemImage) {
            itemImage.sprite = sprite;
            // A null sprite hides the image.
            itemImage.gameObject.SetActive(itemImage.sprite != null);
        }
    }
    #endregion
}
