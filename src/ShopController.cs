#region Using Directives

using UnityEngine;
using System.Collections.Generic;
using System;
using AnalyticsPack;

#endregion

//! Контроллер, осуществляющий управление всеми магазинами.
public class ShopController : MonoBehaviour {
    //! Ccылка на контроллер кнопок заголовка.
    public ShopHeaderButtons shopButtons;
    //! Массив магазинов.
    public Shop[] shops;
    private Shop currentShop;
    //! Делегат установки предмета.
    public Action<ShopItemNew> setItemAction;
    //! Delegat predydushego panel
    public Action prevPanelAction;
    //! Делегат начала игры.
    public Action playAction;
    //! Делегат, отвечающий за открытие меню.
    public Action openMenuAction;
    //! Делегат, отвечающий за продолжение игры.
    public Action continueGameAction;
    //! Панель кнопок вне игры.
    public GameObject[] DownPanelButtons;
    //! Панель кнопок во время игры.
    public GameObject[] GamePanelButtons;
    //! Панель с информацией о недостатке монет.
    public GameObject noMoneyPanel;
    //! Словарь, связывающий типы с игровыми магазинами.
    [HideInInspector]
    public Dictionary<ShopType, Shop> shopsDictionary = new Dictionary<ShopType, Shop>();
    //! Был ли инициализирован класс.
    private bool isInited;

#region Initialization

    void Awake() {
        if (shopButtons) { shopButtons.setShopAction -= SetCurrentShop; shopButtons.setShopAction += SetCurrentShop; }
    }
    //! Инициализация класса.
    public void Initialize() {
        // Guarded because Dictionary.Add throws on a key already present. Two shops with the same
        // shopType also throw on the second Add.
        if (!isInited) {
            if (shops.Length > 0) {
                for (int i = 0; i < shops.Length; i++) {
                    shops[i].Init();
                    shopsDictionary.Add(shops[i].shopType, shops[i]);
                }
            }
            // Awake subscribes too (either may run first), so each removes before it adds.
            if (shopButtons) { shopButtons.setShopAction -= SetCurrentShop; shopButtons.setShopAction += SetCurrentShop; }
            isInited = true;
        }
    }
#endregion

#region Shop

    //! Otkrit magaziny v zavisimosti ot panely, ot kotoroi on otkrit.
    public void OpenShop() {
        bool isOnGame = false; int cnt = shopButtons.buttons.Length;
        if (MenuManager.Instance) {
            // Without a MenuManager, isOnGame stays false. The menu-side panel is then shown, and
            // header buttons keep their current visibility.
            isOnGame = (MenuManager.Instance.prevState == MenuState.Game);
            for (int i = 0; i < cnt; i++) {
                bool notIn = false;
                // A button whose type has no registered shop is always left visible.
                if (shopsDictionary.ContainsKey(shopButtons.buttons[i].shopType)) {
                    ShopPanelMode mode = shopsDictionary[shopButtons.buttons[i].shopType].panelMode;
                    // OnlyGame shops are hidden in the menu and OnlyMenu shops are hidden in game.
                    // Any other mode is always shown.
                    notIn = (mode == ShopPanelMode.OnlyGame && !isOnGame) || (mode == ShopPanelMode.OnlyMenu && isOnGame);
                }
                shopButtons.buttons[i].gameObject.SetActive(!notIn);
            }
        }
        // The in-game and out-of-game button sets are always shown opposite to each other.
        for (int i = 0; i < GamePanelButtons.Length; i++) { GamePanelButtons[i].SetActive(isOnGame); }
        for (int i = 0; i < DownPanelButtons.Length; i++) { DownPanelButtons[i].SetActive(!isOnGame); }
        // Always opens the shop of the first header button, whatever shop was open before.
        if (shopButtons && (cnt > 0)) {
            shopButtons.buttons[0].SetSpriteOn();
            SetCurrentShop(shopButtons.buttons[0].shopType);
        }
    }
    //! Установить текущий магазин.
    void SetCurrentShop(ShopType type) {
        // An unknown type is ignored, and the current shop stays open.
        if (shopsDictionary.Count > 0 && shopsDictionary.ContainsKey(type)) {
            // Every other shop is closed before the chosen one opens. The chosen one is never
            // closed first.
            foreach (Shop shop in shopsDictionary.Values) {
                if (shop.shopType != type) { shop.CloseShop(); }
            }
            currentShop = shopsDictionary[type];
            currentShop.OpenShop();
        }
    }
    #endregion

#region Events


    void Start() {
        // Subscribes only if the money singleton exists at Start. Otherwise the no-coins panel
        // never opens on its event.
        if (MoneyController.Instance) {
            MoneyController.Instance.noMoneyEvent += OpenNoMoneyPanel;
        }
    }
    //! Событие нажатия на кнопку предыдущего экрана.
    public void PrevButtonClick() {
        if (SoundManager.Instance) { SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON); }
        if (prevPanelAction != null) { prevPanelAction(); }
    }
    //! Событие нажатия на кнопку запуска игры.
    public void PlayButtonClick() {
        if (SoundManager.Instance) { SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON); }
        if (playAction != null) { playAction(); }
    }
    //! Событие нажатия на кнопку открытия меню.
    public void OpenMenuButtonClick() {
        if (openMenuAction != null) { openMenuAction(); }
    }
    //! Событие нажатия на кнопку продолжения игры.
    public void ContinueButtonClick() {
        if (continueGameAction != null) { continueGameAction(); }
    }
    //! Закрыть панель о недостатке монет.
    public void CloseNoMoney() {
        // Reports only when the panel was actually open, so repeated closes send nothing.
        if (noMoneyPanel && noMoneyPanel.activeSelf) {
            // The event is sent before currentMenu changes, so it carries the menu being left.
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.TapShop(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu);
            MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = Menu.ShopWindow;
            noMoneyPanel.SetActive(false);
        }
    }
    //! Установить активность панели о недостатке монет.
    public void SetActiveNoMoneyPanel(bool isActive) {
        if (noMoneyPanel) {
            noMoneyPanel.SetActive(isActive);
            // Unlike CloseNoMoney, this reports on every call, even when the panel was already in
            // the requested state.
            if (isActive) {
                MonoSingleton<AnalyticsPack.Analytics>.Instance.events.NoMoney(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu);
                MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = Menu.NoMoneyWindow;
            } else {
                MonoSingleton<AnalyticsPack.Analytics>.Instance.events.TapShop(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu);
                MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = Menu.ShopWindow;
            }
        }
    }
    //! Событие нажатия на кнопку открытия окна рекламы.
    public void TapReward(int type) {
        if (SoundManager.Instance) { SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON); }
        MonoSingleton<AnalyticsPack.Analytics>.Instance.events.Reward(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu, type);
    }
    void OpenNoMoneyPanel() {
        if (noMoneyPanel) {
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.NoMoney(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu);
            MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = Menu.NoMoneyWindow;
            noMoneyPanel.SetActive(true);
        }
    }
    //! Событие получения награды в виде бесплатных монет.
    public void GetRewardFreeMoney() {
        if (MoneyController.Instance) {
            // The configured value is truncated to int, e.g. 49.9 becomes 49. Without a
            // MoneyController, neither the coins nor the analytics event are given.
            MoneyController.Instance.AddMoney((int)GameOptions.GetDelay("reward1", false));
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.CompleteReward(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu, 1);
        }   
    }
    //! Событие получения награды на панели о недостатке монет.
    public void GetRewardNoMoneyPanel() {
        if (MoneyController.Instance) {
            MoneyController.Instance.AddMoney((int)GameOptions.GetDelay("reward2", false));
            // CompleteReward is reported before currentMenu switches to ShopWindow, so it carries
            // the menu in force while the panel was open.
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.CompleteReward(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu, 2);
            if (noMoneyPanel) {
                noMoneyPanel.SetActive(false);
                MonoSingleton<AnalyticsPack.Analytics>.Instance.events.TapShop(MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu);
                MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = Menu.ShopWindow;
            }
        }
    }
    #endregion
}
