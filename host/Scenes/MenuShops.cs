/*
 * Builds the menu's shop: a ShopController with seven shops, a header of six tabs, back, play,
 * menu and continue buttons, the coin buttons and the no-money panel. Each shop sits as a
 * component under the controller. Its visible panel goes under the shop panel, except for the
 * missions shop, whose cards fill a horizontal scroll view on the missions screen. Build links the
 * result to the menu: the shop's money text joins menu.moneyText, and the shop panel becomes the
 * Shop state. Model prefabs, the hero card prefab and the preview render texture are kept in
 * static fields, so later builds reuse them instead of making new ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The menu's shops: the shop controller, its header tabs, each shop with its cards, the no-money panel.</summary>
    public static class MenuShops
    {
        /// <summary>
        /// Item names in order; an item's index in its array is its row, and Title turns each name
        /// into the prefix of its objects' names.
        /// </summary>
        static readonly string[] Weapons = { "HANDS", "STICK", "BAT" };
        static readonly string[] Heroes = { "PUPIL", "ATHLETE" };
        static readonly string[] Skins = { "UNIFORM", "SPORTSWEAR", "HOODIE" };
        static readonly string[] Skills = { "HEALTH", "ENDURANCE", "SPEED", "DAMAGE", "LUCK" };
        static readonly string[] Totems = { "DAMAGE", "HEALTH", "STAMINA" };

        /// <summary>
        /// Kept across Build calls: each is made on first use and reused after that.
        /// </summary>
        static GameObject heroCard;
        static GameObject[] heroModels;
        static GameObject[] skinModels;
        /// <summary>
        /// One render texture is shared by the heroes and skins previews.
        /// </summary>
        static RenderTexture previewTexture;

        public static void Build(Transform canvas, MenuManager menu, GameObject firstScreen)
        {
            // The missions screen (MenuState.Missions) shows the missions shop's cards; the manager
            // that holds the missions of the balance book is in the scene too.
            Transform missionsScreen = canvas.Find("MissionsPanel") ?? Make.Ui("MissionsPanel", canvas, false).transform;
            MissionManager missions = Make.Add<MissionManager>("MissionManager");
            // Empty template arrays: no mission templates are given to the manager here.
            missions.MissionsPrefabs = new MissionTemplate[0];
            missions.ExtraMissionsPrefabs = new MissionTemplate[0];

            GameObject shopPanel;
            ShopController shop = Shop(canvas, missionsScreen, out shopPanel);
            Text shopMoney = Make.Text("ShopMoneyText", shopPanel.transform, "0");
            // Appends rather than replaces, so the first screen's money text from MenuScene is
            // kept.
            menu.moneyText = menu.moneyText.Concat(new[] { shopMoney }).ToArray();

            Button shopButton = Make.Button("ShopButton", firstScreen.transform, menu.TapShop, "SHOP");
            // Adds menu.OpenShop as a second listener beside menu.TapShop.
            shopButton.onClick.AddListener(menu.OpenShop);

            // MenuScene reads this back into the save data reader after the call returns.
            menu.shopController = shop;
            menu.panels.Add(MenuScene.Panel(MenuState.Shop, shopPanel));
        }

        /// <summary>
        /// The shop controller with every shop, its panel under canvas (shown by the MenuState.Shop
        /// panel), the tabs, the coins buttons and the no-money panel; the missions cards go under
        /// missionsScreen.
        /// </summary>
        public static ShopController Shop(Transform canvas, Transform missionsScreen, out GameObject shopPanel)
        {
            shopPanel = Make.Ui("ShopPanel", canvas, false);
            Transform panel = shopPanel.transform;
            // The controller's transform is the parent of every shop component built below.
            ShopController shop = Make.Add<ShopController>("ShopController", canvas);
            Transform shops = shop.transform;

            ShopHeaderButtons header = Make.Ui("ShopHeader", panel).AddComponent<ShopHeaderButtons>();
            // Six tabs, each carrying its ShopType; the missions shop has no tab.
            header.buttons = new[]
            {
                Tab("WeaponsTab", header, ShopType.WEAPON, "WEAPONS"),
                Tab("HeroesTab", header, ShopType.HEROES, "HEROES"),
                Tab("SkinsTab", header, ShopType.SKINS, "SKINS"),
                Tab("CharacteristicsTab", header, ShopType.CHARACTERISTICS, "SKILLS"),
                Tab("ConsumablesTab", header, ShopType.CONSUMABLES, "POTIONS"),
                Tab("TotemsTab", header, ShopType.TOTEM, "TOTEMS"),
            };
            shop.shopButtons = header;

            // Made first because CharacteristicsShop needs a reference to this same instance.
            SkinsShop skins = SkinsShop(shops, panel);
            // MissionsShop gets missionsScreen rather than the shop panel, so its cards live
            // outside the shop.
            shop.shops = new Shop[]
            {
                WeaponShop(shops, panel),
                HeroesShop(shops, panel),
                skins,
                CharacteristicsShop(shops, panel, skins),
                ConsumablesShop(shops, panel),
                TotemShop(shops, panel),
                MissionsShop(shops, missionsScreen),
            };

            // Out of the game: back to the first screen and play; in the game: to the menu and continue.
            shop.DownPanelButtons = new[]
            {
                Make.Button("ShopBackButton", panel, shop.PrevButtonClick, "BACK").gameObject,
                Make.Button("ShopPlayButton", panel, shop.PlayButtonClick, "PLAY").gameObject,
            };
            shop.GamePanelButtons = new[]
            {
                Make.Button("ShopMenuButton", panel, shop.OpenMenuButtonClick, "MENU").gameObject,
                Make.Button("ShopContinueButton", panel, shop.ContinueButtonClick, "CONTINUE").gameObject,
            };

            // Coins: the free reward and the button that opens the no-money panel.
            Make.Button("FreeCoinsButton", panel, () => shop.TapReward(1), "FREE COINS").onClick.AddListener(shop.GetRewardFreeMoney);
            // Opens the no-money panel by passing true.
            Make.Button("AddCoinsButton", panel, () => shop.SetActiveNoMoneyPanel(true), "+");

            // Over every screen, so a purchase on the missions screen can open it too.
            GameObject noMoney = Make.Ui("NoMoneyPanel", canvas, false);
            Make.Text("NoMoneyText", noMoney.transform, "NOT ENOUGH COINS");
            // Same pairing as the free coins button, but TapReward gets 2 and the reward goes
            // through GetRewardNoMoneyPanel.
            Make.Button("NoMoneyRewardButton", noMoney.transform, () => shop.TapReward(2), "GET COINS").onClick.AddListener(shop.GetRewardNoMoneyPanel);
            Make.Button("CloseNoMoneyButton", noMoney.transform, shop.CloseNoMoney, "CLOSE");
            shop.noMoneyPanel = noMoney;
            return shop;
        }

        /// <summary>
        /// Makes a header tab: a button with no handler of its own, whose click goes to the
        /// ShopHeaderButton component added to it.
        /// </summary>
        static ShopHeaderButton Tab(string name, ShopHeaderButtons header, ShopType type, string label)
        {
            Button b = Make.Button(name, header.transform, null, label);
            ShopHeaderButton tab = b.gameObject.AddComponent<ShopHeaderButton>();
            tab.shopType = type;
            // Each tab gets its own Make.Sprite call for the same tab_on name.
            tab.spriteOn = Make.Sprite("tab_on");
            b.onClick.AddListener(tab.Click);
            return tab;
        }

        /// <summary>
        /// Creates shop component T on an object called name under shops, sets its type, and gives
        /// it a panel called name plus Panel under the shop panel, for example WeaponShop and
        /// WeaponShopPanel. Content returns that panel's transform for the caller's cards.
        /// </summary>
        static T ShopOn<T>(string name, Transform shops, Transform panel, ShopType type, out Transform content) where T : Shop
        {
            T shop = Make.Add<T>(name, shops);
            shop.shopType = type;
            shop.shopPanel = Make.Ui(name + "Panel", panel);
            content = shop.shopPanel.transform;
            return shop;
        }

        // WEAPONS: a card a row of the weapons sheet, by its row number.
        static WeaponShop WeaponShop(Transform shops, Transform panel)
        {
            Transform content;
            WeaponShop shop = ShopOn<WeaponShop>("WeaponShop", shops, panel, ShopType.WEAPON, out content);
            // Weapon entries carry only a name, one for each entry in Weapons.
            shop.weapons = Weapons.Select(w => new WeaponPrefabs { name = w }).ToArray();
            shop.shopItems = Weapons.Select((w, i) =>
            {
                // Title("STICK") is "Stick", so this card is StickCard, with StickName, StickPrice
                // and StickState inside it.
                Button b = Make.Button(Title(w) + "Card", content, null);
                WeaponShopItem item = b.gameObject.AddComponent<WeaponShopItem>();
                // The index in Weapons is the weapon ID: HANDS 0, STICK 1, BAT 2.
                item.weaponID = i;
                // The card itself is the buy button.
                item.buyButton = b;
                Make.Text(Title(w) + "Name", b.transform, w);
                item.priceText = Make.Text(Title(w) + "Price", b.transform);
                item.changedText = Make.Text(Title(w) + "State", b.transform);
                return item;
            }).ToArray();
            return shop;
        }

        // HEROES: a card a row of the heroes sheet, made from the card prefab, with a preview of the hero's model.
        static HeroesShop HeroesShop(Transform shops, Transform panel)
        {
            Transform content;
            HeroesShop shop = ShopOn<HeroesShop>("HeroesShop", shops, panel, ShopType.HEROES, out content);
            shop.sheetName = "heroes";
            shop.rootWindowTransform = Make.Ui("HeroesContent", content).transform;
            // The grid lays out whatever cards are placed under this root.
            shop.rootWindowTransform.gameObject.AddComponent<GridLayoutGroup>();
            // The cached hero card prefab, reached through its SkinItemPanel.
            shop.ShopItemPrefab = HeroCard().GetComponent<SkinItemPanel>();
            shop.ExampleTexture = PreviewTexture();
            // Made once and kept; later builds reuse the same models.
            heroModels = heroModels ?? Heroes.Select(h => Model(Title(h) + "Model")).ToArray();
            // Pairs each hero name with the model at the same index: PUPIL with PupilModel,
            // ATHLETE with AthleteModel.
            shop.Skins = Heroes.Select((h, i) => new ModelPrefabs { name = h, prefab = heroModels[i] }).ToArray();
            return shop;
        }

        static GameObject HeroCard()
        {
            // The factory runs only while heroCard is null; after the first call the stored prefab
            // is returned as it is.
            return heroCard = heroCard ?? EngineLoop.Prefab(() =>
            {
                // The parent is null because this object is the prefab's root.
                Button b = Make.Button("HeroCard", null, null);
                SkinItemPanel card = b.gameObject.AddComponent<SkinItemPanel>();
                card.PriceButton = b;
                card.itemImage = Make.Ui("HeroImage", b.transform).AddComponent<RawImage>();
                card.ItemNameText = Make.Text("HeroName", b.transform);
                // The hero name is localized; the price text is not.
                card.ItemNameText.gameObject.AddComponent<TextLocalizator>();
                card.PriceText = Make.Text("HeroPrice", b.transform);
                card.GoldImage = Make.Image("HeroGold", b.transform).gameObject;
                card.ChangedSprite = Make.Image("HeroSelected", b.transform).gameObject;
                return b.gameObject;
            });
        }

        // SKINS: the carousel of the skin models, each seen by its own preview camera.
        static SkinsShop SkinsShop(Transform shops, Transform panel)
        {
            Transform content;
            SkinsShop shop = ShopOn<SkinsShop>("SkinsShop", shops, panel, ShopType.SKINS, out content);
            shop.sheetName = "skins";
            // Same caching as the hero models: UNIFORM, SPORTSWEAR and HOODIE become UniformModel,
            // SportswearModel and HoodieModel once.
            skinModels = skinModels ?? Skins.Select(s => Model(Title(s) + "Model")).ToArray();
            shop.Skins = Skins.Select((s, i) => new SkinsPrefabs { name = s, prefab = skinModels[i] }).ToArray();
            // The same texture object the heroes shop got from PreviewTexture.
            shop.ExampleTexture = PreviewTexture();
            shop.skinNameText = Make.Text("SkinNameText", content);
            // The carousel buttons are made with no handlers here.
            shop.prevButton = Make.Button("PrevSkinButton", content, null, "<");
            shop.nextButton = Make.Button("NextSkinButton", content, null, ">");
            // Its price and state texts are children of this button.
            shop.buySkinButton = Make.Button("BuySkinButton", content, null);
            shop.buyButtonText = Make.Text("SkinPriceText", shop.buySkinButton.transform);
            shop.changedText = Make.Text("SkinStateText", shop.buySkinButton.transform);
            return shop;
        }

        // CHARACTERISTICS: a row a skill with its level bar, next price and upgrade button; the current skin's preview.
        static CharacteristicsShop CharacteristicsShop(Transform shops, Transform panel, SkinsShop skins)
        {
            Transform content;
            CharacteristicsShop shop = ShopOn<CharacteristicsShop>("CharacteristicsShop", shops, panel, ShopType.CHARACTERISTICS, out content);
            // The instance built earlier in Shop, which is also listed in shop.shops.
            shop.skinsShopCtrl = skins;
            shop.skinImage = Make.Ui("HeroPreview", content).AddComponent<RawImage>();
            // One row per skill, five in all, each an UpgradableAbility named from its skill, for
            // example HealthAbility.
            shop.AbilityShopItems = Skills.Select(s =>
            {
                UpgradableAbility ability = Make.Add<UpgradableAbility>(Title(s) + "Ability", content);
                // The skill name in capitals is the ability's type name.
                ability.abilityTypeName = s;
                ability.nameText = Make.Text(Title(s) + "Name", ability.transform, s);
                ability.priceText = Make.Text(Title(s) + "Price", ability.transform);
                // The + button calls this row's own TapToUpgrade; only its GameObject is kept.
                ability.buyButton = Make.Button(Title(s) + "UpgradeButton", ability.transform, ability.TapToUpgrade, "+").gameObject;
                ability.bar = Make.Ui(Title(s) + "Bar", ability.transform).AddComponent<Bar>();
                // The first bar tile, with an On image as its child.
                ability.bar.startBarTile = Make.Image("Tile", ability.bar.transform);
                Make.Image("On", ability.bar.startBarTile.transform);
                return ability;
            }).ToArray();
            return shop;
        }

        // CONSUMABLES: the potion card (the scene's own card, copied for further rows) and the quick potion button.
        static ConsumablesShop ConsumablesShop(Transform shops, Transform panel)
        {
            Transform content;
            ConsumablesShop shop = ShopOn<ConsumablesShop>("ConsumablesShop", shops, panel, ShopType.CONSUMABLES, out content);
            // Starts out showing 0 potions.
            shop.PotionNumberText = Make.Text("PotionNumberText", content, "0");
            // The quick potion button and its price text, separate from the cards below.
            shop.BuyHealthPotionButton = Make.Button("BuyPotionButton", content, null);
            shop.PriceText = Make.Text("PotionPriceText", shop.BuyHealthPotionButton.transform);
            shop.rootWindowTransform = Make.Ui("ConsumablesContent", content).transform;
            // One icon entry, for the health potion.
            shop.icons = new[] { new ConsumablesIcons { name = "HEALTH POTION", sprite = Make.Sprite("health_potion") } };

            // The card lives under the root it will be copied into and is kept below as
            // shopItemPrefab.
            GameObject card = Make.Ui("ConsumableCard", shop.rootWindowTransform, false);
            ConsumableShopItem item = card.AddComponent<ConsumableShopItem>();
            item.ItemImage = Make.Image("ConsumableImage", card.transform);
            item.ItemNameText = Make.Text("ConsumableName", card.transform);
            item.ItemNameText.gameObject.AddComponent<TextLocalizator>();
            item.amountText = Make.Text("ConsumableAmount", card.transform);
            item.PriceButton = Make.Button("BuyConsumableButton", card.transform, null);
            // Price text and gold image are children of the buy button; on the hero card, the
            // whole card is that button.
            item.PriceText = Make.Text("ConsumablePrice", item.PriceButton.transform);
            item.GoldImage = Make.Image("ConsumableGold", item.PriceButton.transform);
            shop.shopItemPrefab = item;
            return shop;
        }

        // TOTEMS: a row a totem: the coins button (ads off) or the ad button (ads on), its time bar once bought.
        static TotemShop TotemShop(Transform shops, Transform panel)
        {
            Transform content;
            TotemShop shop = ShopOn<TotemShop>("TotemShop", shops, panel, ShopType.TOTEM, out content);
            // One Totem for each name in Totems: DAMAGE, HEALTH, STAMINA.
            shop.Totems = Totems.Select(t =>
            {
                Totem totem = Make.Add<Totem>(Title(t) + "Totem", content);
                totem.TotemName = t;
                Make.Text(Title(t) + "TotemName", totem.transform, t);
                // Each row's lambda captures its own t, so the ad button passes that row's totem
                // name, for example DAMAGE, to BuyTotemByReward.
                totem.BuyButton = Make.Button(Title(t) + "TotemAdButton", totem.transform, () => shop.BuyTotemByReward(t), "WATCH AD");
                // The buy button is made with no handler here.
                totem.BuyAmazonButton = Make.Button(Title(t) + "TotemBuyButton", totem.transform, null, "BUY");
                totem.BoughtedObject = Make.Text(Title(t) + "TotemBought", totem.transform, "BOUGHT").gameObject;
                // A slider serves as the totem's time bar.
                totem.AmountBar = Make.Ui(Title(t) + "TotemTime", totem.transform).AddComponent<Slider>();
                return totem;
            }).ToArray();
            return shop;
        }

        // MISSIONS: the scene's own mission card, copied for further rows of the missions sheet, in a
        // scroll view that its left and right arrows page a card at a time; the screen shows the
        // arrows while the cards are shown (ShowHide).
        static MissionsShop MissionsShop(Transform shops, Transform missionsScreen)
        {
            // Not built through ShopOn, because its panel goes inside a scroll view on the
            // missions screen rather than under the shop panel.
            MissionsShop shop = Make.Add<MissionsShop>("MissionsShop", shops);
            shop.shopType = ShopType.MISSIONS;
            ScrollRect scroll = Make.Ui("MissionsScroll", missionsScreen).AddComponent<ScrollRect>();
            // Turning vertical off leaves only sideways scrolling, since ScrollRect allows
            // horizontal scrolling by default.
            scroll.vertical = false;
            shop.shopPanel = Make.Ui("MissionsContent", scroll.transform);
            shop.rootWindowTransform = shop.shopPanel.transform;
            // The cast needs the content object to carry a RectTransform.
            scroll.content = (RectTransform)shop.rootWindowTransform;
            GridLayoutGroup grid = shop.shopPanel.AddComponent<GridLayoutGroup>();
            // Cards are 400 by 300, with 20 units between columns, so each card advances the row
            // by 420.
            grid.cellSize = new Vector2(400f, 300f);
            grid.spacing = new Vector2(20f, 0f);
            ScrollViewHelper pager = scroll.gameObject.AddComponent<ScrollViewHelper>();
            pager.scrollRect = scroll;
            pager.itemsPerScroll = 1;
            pager.contentIsChild = false;
            MenuUtility.ShowHide arrows = missionsScreen.gameObject.AddComponent<MenuUtility.ShowHide>();
            arrows.menu = new[] { shop.shopPanel };
            // The arrows are children of the scroll view and call the pager's ScrollLeft and
            // ScrollRight.
            arrows.btn1 = Make.Button("MissionsLeftButton", scroll.transform, pager.ScrollLeft, "<").gameObject;
            arrows.btn2 = Make.Button("MissionsRightButton", scroll.transform, pager.ScrollRight, ">").gameObject;

            GameObject card = Make.Ui("MissionCard", shop.rootWindowTransform, false);
            MissionShopItem item = card.AddComponent<MissionShopItem>();
            // The card object is its own price button, with an Image added on the same object.
            item.PriceButton = card.AddComponent<Button>();
            card.AddComponent<Image>();
            item.itemImage = Make.Image("MissionImage", card.transform);
            item.ItemNameText = Make.Text("MissionName", card.transform);
            item.ItemNameText.gameObject.AddComponent<TextLocalizator>();
            item.PriceText = Make.Text("MissionPrice", card.transform);
            item.GoldImage = Make.Image("MissionGold", card.transform).gameObject;
            shop.shopItemPrefab = item;
            return shop;
        }

        /// <summary>A model prefab with blank art and the preview camera the shops look up.</summary>
        static GameObject Model(string name)
        {
            // Each call passes a new factory; HeroesShop and SkinsShop cache the results, so each
            // model name is built once per run.
            return EngineLoop.Prefab(() =>
            {
                GameObject model = Make.Object(name);
                Make.Add<Camera>("PreviewCamera", model.transform, false);
                return model;
            });
        }

        static RenderTexture PreviewTexture()
        {
            // Created at 256 by 256 with a 16-bit depth buffer on the first call, then returned
            // unchanged.
            return previewTexture = previewTexture ?? new RenderTexture(256, 256, 16);
        }

        static string Title(string name)
        {
            // Keeps the first character and lowercases the rest, so HEALTH gives Health. The name
            // needs at least one character, because Substring(0, 1) throws on an empty string.
            return name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
        }
    }
}
