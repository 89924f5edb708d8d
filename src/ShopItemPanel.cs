#region Using Directives

using UnityEngine;
using System;
using UnityEngine.UI;

#endregion

//! Visual'noe predstavlenie obyektov vnutri magazina.
public class ShopItemPanel : MonoBehaviour {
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
    //! Ссылка на бар с количеством урона.
    public Bar damageBar;
    //! Ссылка на бар с количеством мобильности.
    public Bar mobilityBar;
    //! Ссылка на слайдер характеристик урона(в данный момент используется для оружий).
    public Slider damageSlider;
    //! Ссылка на слайдер характеристик мобильности(в данный момент используется для оружий).
    public Slider mobilitySlider;
    private Image buttonBackImage;
    private Button[] buttons;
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
    //! Тип магазина.
    [HideInInspector]
    public ShopType shopType;
    //! Был ли предмет куплен.
    private bool isBought;
    //! Был ли выбран предмет.
    private bool isChanged;
    //! Action, вызывающийся при нажатии на кнопку.
    public Action<ShopItemPanel> tapToButton;
    //! ID предмета.
    [HideInInspector]
    public int itemID = -1;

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
        // The equipped marker starts hidden until SetChanged shows it.
        if (ChangedSprite) { ChangedSprite.SetActive(false); }
        if (ItemNameText && !textLocalizator) { textLocalizator = ItemNameText.GetComponent<TextLocalizator>(); }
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
        // Treats the item as bought, so the coin icon is hidden whatever the argument.
        if (GoldImage) { GoldImage.SetActive(false); }
        isChanged = __isChanged;
        if (PriceText) {
            PriceText.text = (!__isChanged) ? "EQUIP" : "IN HAND";
            if (buttonBackImage) {
                // If the matching sprite is unassigned, the button keeps its previous background.
                if (__isChanged && changedSprite) {
                    buttonBackImage.sprite = changedSprite;
                }
                else if (boughtedSprite) {
                    buttonBackImage.sprite = boughtedSprite;
                }
            }
        }
        // Disables only PriceButton, so other wired child buttons still call tapToButton.
        if (PriceButton) { PriceButton.interactable = !__isChanged; }
        if (ChangedSprite) { ChangedSprite.SetActive(__isChanged); }
    }
    //! Установить предмет.
    public void SetShopItem(ShopType type, int price, string headerText, int id, bool __isBought = false, bool isChanged = false) {
        itemID = id;
        shopType = type;
        isBought = __isBought;
        if (PriceText) {
            // Bought items get their label and background from SetChanged. Others show the price
            // on the standard background.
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
        if (ItemNameText) { ItemNameText.text = headerText.ToString(); }
        if (GoldImage) { GoldImage.SetActive(!isBought); }

        // The image is always shown; its sprite is not set here.
        if (itemImage) { itemImage.gameObject.SetActive(true); }
    }
    //! Установить количество заполненных баров.
    public void SetBars(int fillDamage, int fillMobility) {
        if (damageBar) {
            damageBar.Initialize();
            damageBar.Fill = fillDamage;
        }
        // 0.125 per step maps 8 steps to 1, e.g. fill 4 gives 0.5. Slider clamps values outside
        // its range.
        if (damageSlider) { damageSlider.value = 0.125f * fillDamage; }
        if (mobilityBar) {
            mobilityBar.Initialize();
            mobilityBar.Fill = fillMobility;
        }
        if (mobilitySlider) { mobilitySlider.value = 0.125f * fillMobility; }
    }
    #endregion
}
