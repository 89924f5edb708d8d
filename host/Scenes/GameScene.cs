using System.Collections.Generic;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// Scene 2 "game": the hero spawned from the saved hero's prefab, the camera following it, the HUD
    /// and touch controls, the pause, lose and no-money panels, the managers of the round and a
    /// training bot; then the enemies, pupils, pickups, missions and map of their own builders.
    /// </summary>
    public static class GameScene
    {
        /// <summary>The skins of the balance book (skins.csv), in its order: currentSkin indexes them.</summary>
        static readonly string[] Skins = { "UNIFORM", "SPORTSWEAR", "HOODIE" };
        /// <summary>The weapons of the balance book (weapons.csv), in its order: currentWeapon indexes them.</summary>
        static readonly string[] Weapons = { "HANDS", "STICK", "BAT" };

        static GameObject[] heroPrefabs;

        public static void Build()
        {
            // The camera: the Invector rig follows the hero (the stick moves relative to it) and holds
            // the points the main camera's smooth follow goes to, switched by CamChanger.
            Camera camera = Make.MainCamera();
            // The view ends 50 units out: bosses roll beyond it, mobs and pupils are switched off by it.
            camera.farClipPlane = 50f;
            vThirdPersonCamera rig = Make.Add<vThirdPersonCamera>("CameraRig");
            Transform behind = Make.Object("BehindPoint", rig.transform).transform;
            Transform top = Make.Object("TopPoint", rig.transform).transform;
            top.localPosition = new Vector3(0f, 6f, 3f);
            Transform clipStart = Make.Object("WallClipStart", rig.transform).transform;
            clipStart.localPosition = new Vector3(0f, 0f, 5f);
            SmoothFollow follow = camera.gameObject.AddComponent<SmoothFollow>();
            follow.positionDamping = 5f;
            follow.rotationDamping = 5f;
            follow.wallClipStartPos = clipStart;
            follow.transparentRenderers = new Renderer[0];
            follow.materials = new List<Material>();
            CamChanger camChanger = camera.gameObject.AddComponent<CamChanger>();
            camChanger.targets = new[] { behind, top };
            camChanger.smoothFollow = follow;
            Make.Add<EventSystem>("EventSystem");

            Transform spawnPoint = Make.Object("SpawnPoint").transform;
            vGameController gameController = Make.Add<vGameController>("vGameController");
            gameController.spawnPoint = spawnPoint;

            // The managers of the round, made before the interface so they wake first.
            Make.Add<MoneyController>("MoneyController");
            ShopController shops = Shops();
            MenuManager menu = Make.Add<MenuManager>("MenuManager");
            menu.shopController = shops;
            menu.moneyText = new Text[0];
            SoundManager sound = Sound();
            WeaponController weapons = Make.Add<WeaponController>("WeaponController");
            KillPointsController killPoints = Make.Add<KillPointsController>("KillPointsController");
            BonusCounter bonuses = Make.Add<BonusCounter>("BonusCounter");
            GameManager gameManager = Make.Add<GameManager>("GameManager");

            GameObject canvas = Make.Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            GameIntreface hud = Make.Add<GameIntreface>("GameInterface", canvas.transform);
            GameObject gamePanel = Make.Ui("GamePanel", canvas.transform);
            hud.GamePanel = gamePanel;
            Transform panel = gamePanel.transform;

            // The HUD: coins, health and stamina bars, potions, events, weapon and penalty points.
            hud.MoneyText = Make.Text("MoneyText", panel, "0");
            hud.HealthSlider = Bar("HealthBar", panel);
            hud.StaminaSlider = Bar("StaminaBar", panel);
            hud.EventText = Make.Text("EventText", panel);
            hud.HealthPotionButton = Make.Button("HealthPotionButton", panel, bonuses.UseHealthPotion);
            hud.HealthPotionText = Make.Text("HealthPotionText", hud.HealthPotionButton.transform, "0");
            hud.HealthPotionIcon = Make.Image("HealthPotionIcon", hud.HealthPotionButton.transform);
            hud.HealthPotionSprites = new[] { Make.Sprite("potion"), Make.Sprite("potion_empty") };
            bonuses.Interface = hud;
            ParticleSystem potionEffect = Make.Add<ParticleSystem>("PotionEffect", bonuses.transform);
            bonuses.BonusEffectList = new List<BonusEffect> { new BonusEffect { type = PrizeType.HEALTH_POTION, particle = potionEffect, time = 1f } };
            bonuses.AddsEffectList = new List<BonusEffect>();

            WeaponPanelUI weaponPanel = Make.Add<WeaponPanelUI>("WeaponPanel", panel);
            weaponPanel.weaponPanel = weaponPanel.gameObject;
            weaponPanel.weaponImage = Make.Image("WeaponImage", weaponPanel.transform);
            weaponPanel.nextWeaponButton = Make.Button("NextWeaponButton", weaponPanel.transform, null, ">");
            weaponPanel.prevWeaponButton = Make.Button("PrevWeaponButton", weaponPanel.transform, null, "<");
            weaponPanel.weaponArray = Weapons.Select(w => new WeaponSprite { name = w, icon = Make.Sprite(w.ToLower()) }).ToArray();
            weapons.weaponPanel = weaponPanel;

            PenaltyPointsUI penalty = Make.Add<PenaltyPointsUI>("PenaltyPanel", panel);
            penalty.penaltyPanel = penalty.gameObject;
            penalty.penaltyText = Make.Text("PenaltyText", penalty.transform);
            killPoints.PenaltyUI = penalty;

            // The touch controls: the movement stick, the camera stick, forward and back, and the action
            // buttons that press the virtual buttons the Invector input reads.
            Joystick stick = Make.Ui("MoveJoystick", panel).AddComponent<Joystick>();
            CameraJoystick cameraStick = Make.Ui("CameraJoystick", panel).AddComponent<CameraJoystick>();
            cameraStick.horizontalAxisName = "Mouse X";
            cameraStick.verticalAxisName = "Mouse Y";
            AdditionalControls controls = Make.Ui("MobileControls", panel).AddComponent<AdditionalControls>();
            Make.Button("ForwardButton", controls.transform, null).gameObject.AddComponent<ControlsButton>().forward = true;
            Make.Button("BackwardButton", controls.transform, null).gameObject.AddComponent<ControlsButton>();

            hud.AttackButton = TouchButton("AttackButton", panel, "Attack", "ATTACK");
            hud.DefenseButton = TouchButton("DefenseButton", panel, "Block", "BLOCK");
            IconFollows(hud.DefenseButton, ButtonType.DEFENSE, "block");
            hud.RunButton = TouchButton("RunButton", panel, "Sprint", "RUN");
            IconFollows(hud.RunButton, ButtonType.SPRINT, "run");
            controls.sprintButton = hud.RunButton.gameObject.AddComponent<ControlsButton>();
            controls.sprintButton.forward = true;
            IconFollows(TouchButton("RollButton", panel, "Roll", "ROLL"), ButtonType.REBOUND, "roll");
            hud.FocusButton = TouchButton("FocusButton", panel, "LockOn", "FOCUS");
            IconFollows(hud.FocusButton, ButtonType.TARGET, "focus");

            hud.SensitivitySlider = Make.Ui("SensitivitySlider", panel).AddComponent<Slider>();
            hud.SensitivityButton = Make.Button("SensitivityButton", panel, null, "SENSITIVITY");
            MeleeCombatInput input = Make.Add<MeleeCombatInput>("MeleeCombatInput");
            input.gameInterface = hud;
            input.joystick = stick;

            Make.Button("PauseButton", panel, () => menu.PauseButton(true), "PAUSE");
            Make.Button("ChangeCameraButton", panel, camChanger.ChangeCam, "CAMERA");
            Make.Button("MapButton", panel, () => menu.OpenMinimap(true), "MAP");
            hud.QuestPanelButton = Make.Button("QuestButton", panel, menu.OpenQuests, "QUESTS");
            hud.QuestButtonImage = hud.QuestPanelButton.GetComponent<Image>();

            // The pause panel: resume, to the menu, restart, to the shop, sound and music.
            GameObject pause = Make.Ui("PausePanel", canvas.transform, false);
            Make.Button("ResumeButton", pause.transform, () => menu.PauseButton(false), "RESUME");
            Make.Button("PauseMenuButton", pause.transform, menu.OpenMenu, "MENU");
            Make.Button("RestartButton", pause.transform, menu.RestartGame, "RESTART");
            Make.Button("PauseShopButton", pause.transform, menu.OpenShopFromGame, "SHOP");
            // Its sound and music, wired to the round's SoundManager as the menu's settings are; the
            // SoundPanel sits on the always-active canvas so it wakes with the scene.
            SoundPanel soundPanel = canvas.AddComponent<SoundPanel>();
            soundPanel.SoundSlider = Make.Ui("SoundSlider", pause.transform).AddComponent<Slider>();
            soundPanel.MusicSlider = Make.Ui("MusicSlider", pause.transform).AddComponent<Slider>();
            soundPanel.SoundButton = Make.Button("SoundButton", pause.transform, null, "SOUND");
            soundPanel.SoundButtonImage = soundPanel.SoundButton.GetComponent<Image>();
            soundPanel.SoundOn = Make.Sprite("sound_on");
            soundPanel.SoundOff = Make.Sprite("sound_off");
            soundPanel.MusicButton = Make.Button("MusicButton", pause.transform, null, "MUSIC");
            soundPanel.MusicButtonImage = soundPanel.MusicButton.GetComponent<Image>();
            soundPanel.MusicOn = Make.Sprite("music_on");
            soundPanel.MusicOff = Make.Sprite("music_off");
            sound.soundPanel = soundPanel;

            // The win/lose panel: the potions lost and coins won, continue without potions, a bought
            // resurrection (its price on it), and back to the menu or the shop.
            WinLosePanel result = Make.Add<WinLosePanel>("WinLosePanel", canvas.transform);
            result.gameObject.SetActive(false);
            Transform resultPanel = result.transform;
            result.HeaderImage = Make.Image("HeaderImage", resultPanel);
            result.WinSprite = Make.Sprite("win");
            result.LoseSprite = Make.Sprite("lose");
            result.HeaderText = Make.Text("HeaderText", resultPanel);
            result.DescText = Make.Text("DescText", resultPanel);
            result.HealthPotionText = Make.Text("ResultPotionText", resultPanel);
            result.MoneyText = Make.Text("ResultMoneyText", resultPanel);
            result.ButtonContinue = Make.Button("ContinueButton", resultPanel, menu.DeleteAllAndContinue, "CONTINUE");
            result.ButtonAds = Make.Button("ResurrectionButton", resultPanel, result.BuyRessurrection, "RESURRECT");
            result.AmazonPriceText = Make.Text("ResurrectionPriceText", result.ButtonAds.transform);
            result.ButtonAmazon = Make.Button("AmazonButton", resultPanel, result.BuyRessurrection, "BUY");
            result.ButtonMenu = Make.Button("WinMenuButton", resultPanel, menu.OpenMenuAfterLose, "MENU");
            Make.Button("ToMenuButton", resultPanel, menu.OpenMenuAfterLose, "MENU");
            Make.Button("ToShopButton", resultPanel, menu.OpenShopAfterLose, "SHOP");
            result.TotemShopController = (TotemShop)shops.shops.First(s => s.shopType == ShopType.TOTEM);
            hud.LosePanel = result;

            GameObject minimap = Make.Ui("MinimapPanel", canvas.transform, false);
            Make.Button("CloseMapButton", minimap.transform, () => menu.OpenMinimap(false), "CLOSE");
            GameObject quest = Make.Ui("QuestPanel", canvas.transform, false);
            Make.Button("CloseQuestButton", quest.transform, menu.CloseQuests, "CLOSE");

            GameObject noMoney = Make.Ui("NoMoneyPanel", canvas.transform, false);
            Make.Text("NoMoneyText", noMoney.transform, "NOT ENOUGH COINS");
            Make.Button("CloseNoMoneyButton", noMoney.transform, () => noMoney.SetActive(false), "OK");

            Button next = Make.Button("NextSceneButton", canvas.transform, null);
            next.onClick.AddListener(next.gameObject.AddComponent<SceneSwaper>().NextScene);
            GameObject loading = Make.Ui("LoadingPanel", canvas.transform, false);
            Make.Text("LoadingText", loading.transform, "Loading").gameObject.AddComponent<LoadingText>();
            menu.loadingPanel = loading;

            menu.panels = new List<Panel>
            {
                Panel(MenuState.Game, gamePanel, 1f),
                Panel(MenuState.Pause, pause, 0f),
                Panel(MenuState.WinLose, result.gameObject, 1f),
                Panel(MenuState.Minimap, minimap, 1f),
                Panel(MenuState.Quest, quest, 1f),
            };
            gameManager.panels = menu.panels.Select(p => new GamePanel { name = p.name, state = p.state, gameObjects = p.gameObjects, timeScale = p.timeScale }).ToList();
            gameManager.moneyText = new[] { hud.MoneyText };
            gameManager.noMoneyPanel = noMoney;

            // The hero: PlayerController applies the save to it, TargetController marks its lock-on
            // target, ChangeHeroController spawns it at the spawn point.
            PlayerController player = Make.Add<PlayerController>("PlayerController");
            player.gameInterface = hud;
            player.ShopController = shops;
            player.gameController = gameController;
            TargetController target = Make.Add<TargetController>("TargetController");
            target.TargetParticle = Make.Add<ParticleSystem>("TargetMarker", target.transform);
            ChangeHeroController heroes = Make.Add<ChangeHeroController>("ChangeHeroController");
            heroes.GameController = gameController;
            heroes.PlayerCtrl = player;
            heroes.TargetCtrl = target;
            heroes.MenuCtrl = menu;
            heroes.HeroesPrefabs = HeroPrefabs();
            heroes.HeroPrefab = heroes.HeroesPrefabs[0];

            TrainingBot(spawnPoint.position + new Vector3(0f, 0f, 8f));

            var parts = new GameSceneParts
            {
                Canvas = canvas.transform,
                GamePanel = gamePanel,
                Hud = hud,
                Menu = menu,
                Shops = shops,
                Player = player,
                Heroes = heroes,
                GameController = gameController,
                SpawnPoint = spawnPoint,
                MinimapPanel = minimap,
                QuestPanel = quest,
                Quests = Make.Add<QuestController>("QuestController"),
                Sound = sound,
                Bonuses = bonuses,
            };
            // The map first: its MinimapController wakes before the marks of the others' things, which
            // read its MapHeight when they are enabled.
            GameMap.Build(parts);
            GameEnemies.Build(parts);
            GamePupils.Build(parts);
            GamePickups.Build(parts);
            GameMissions.Build(parts);
        }

        static Panel Panel(MenuState state, GameObject shown, float timeScale)
        {
            return new Panel { name = state.ToString(), state = state, gameObjects = new[] { shown }, timeScale = timeScale };
        }

        /// <summary>The shops the round reads: the hero's characteristics, the weapons, the totems (the resurrection's price).</summary>
        static ShopController Shops()
        {
            ShopController shops = Make.Add<ShopController>("ShopController");
            CharacteristicsShop characteristics = Make.Add<CharacteristicsShop>("CharacteristicsShop", shops.transform);
            characteristics.shopType = ShopType.CHARACTERISTICS;
            characteristics.AbilityShopItems = new UpgradableAbility[0];
            WeaponShop weapons = Make.Add<WeaponShop>("WeaponShop", shops.transform);
            weapons.shopType = ShopType.WEAPON;
            weapons.weapons = new WeaponPrefabs[0];
            weapons.shopItems = new WeaponShopItem[0];
            TotemShop totems = Make.Add<TotemShop>("TotemShop", shops.transform);
            totems.shopType = ShopType.TOTEM;
            totems.Totems = new Totem[0];
            shops.shops = new Shop[] { characteristics, weapons, totems };
            shops.DownPanelButtons = new GameObject[0];
            shops.GamePanelButtons = new GameObject[0];
            return shops;
        }

        static SoundManager Sound()
        {
            SoundManager sound = Make.Add<SoundManager>("SoundManager");
            sound.musicSource = Make.Add<AudioSource>("Music", sound.transform);
            sound.musicSource.loop = true;
            sound.soundSources = new[] { Make.Add<AudioSource>("Sound1", sound.transform), Make.Add<AudioSource>("Sound2", sound.transform) };
            sound.playerOneShotSoundSource = Make.Add<AudioSource>("OneShot", sound.transform);
            sound.musicForPanel = new List<PanelMusic>
            {
                new PanelMusic { state = MenuState.Game, clip = Clip("game_music", 60f) },
                new PanelMusic { state = MenuState.Pause, clip = Clip("pause_music", 60f) },
                new PanelMusic { state = MenuState.WinLose, clip = Clip("lose_music", 30f) },
            };
            sound.soundsForGame = new List<Sounds>
            {
                new Sounds { type = SoundType.CLICK_BUTTON, clip = Clip("click", 0.3f) },
                new Sounds { type = SoundType.START_GAME, clip = Clip("start", 1f) },
                new Sounds { type = SoundType.LOSE, clip = Clip("lose", 2f) },
                new Sounds { type = SoundType.LITTLE_HEALTH, clip = Clip("little_health", 1f) },
                new Sounds { type = SoundType.LITTLE_ENDURANCE, clip = Clip("little_endurance", 1f) },
            };
            return sound;
        }

        static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        /// <summary>A bar the interface fills from 0 to 1.</summary>
        static Image Bar(string name, Transform parent)
        {
            Image bar = Make.Image(name, parent);
            bar.type = Image.Type.Filled;
            return bar;
        }

        /// <summary>
        /// An action button: its handler presses the virtual button named input while touched (pointer
        /// down and up); a tap presses and releases it.
        /// </summary>
        static Button TouchButton(string name, Transform parent, string input, string label)
        {
            Button button = Make.Button(name, parent, null, label);
            ButtonHandler handler = button.gameObject.AddComponent<ButtonHandler>();
            handler.Name = input;
            EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
            trigger.triggers.Add(Entry(EventTriggerType.PointerDown, data => handler.SetDownState()));
            trigger.triggers.Add(Entry(EventTriggerType.PointerUp, data => handler.SetUpState()));
            button.onClick.AddListener(handler.SetDownState);
            button.onClick.AddListener(handler.SetUpState);
            return button;
        }

        static EventTrigger.Entry Entry(EventTriggerType id, UnityAction<BaseEventData> call)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(call);
            return entry;
        }

        /// <summary>The button's icon shows whether its action can be taken now.</summary>
        static void IconFollows(Button button, ButtonType type, string icon)
        {
            ChangeButtonSprite change = button.gameObject.AddComponent<ChangeButtonSprite>();
            change.buttonType = type;
            change.buttonImage = button.GetComponent<Image>();
            change.spriteOn = Make.Sprite(icon + "_on");
            change.spriteOff = Make.Sprite(icon + "_off");
        }

        /// <summary>One prefab a skin (skins.csv order): the saved skin picks it.</summary>
        static GameObject[] HeroPrefabs()
        {
            if (heroPrefabs == null) heroPrefabs = Skins.Select(skin => EngineLoop.Prefab(() => Hero(skin.Substring(0, 1) + skin.Substring(1).ToLowerInvariant()))).ToArray();
            return heroPrefabs;
        }

        /// <summary>
        /// A hero as its prefab holds it: tagged "Player", body and colliders, the Invector controller,
        /// melee input, melee manager and lock-on, the stat manager with one PlayerWeapon a weapon of the
        /// balance book (their melee objects off until equipped), the focus and lock-on triggers, the
        /// PlayerChecker trigger (armchairs, bonuses, weapons), and the skins' materials.
        /// </summary>
        static GameObject Hero(string name)
        {
            GameObject hero = Make.Object(name);
            hero.tag = "Player";
            hero.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            hero.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            vThirdPersonController controller = hero.AddComponent<vThirdPersonController>();
            controller.maxHealth = 100f;
            controller.maxStamina = 100f;
            hero.AddComponent<vMeleeCombatInput>();
            hero.AddComponent<vMeleeManager>();
            vLockOn lockOn = hero.AddComponent<vLockOn>();
            hero.AddComponent<PlayerStatManager>().playerWeapons = new PlayerWeapon[0];

            GameObject body = Make.Object("Body", hero.transform);
            body.AddComponent<SkinnedMeshRenderer>();
            CustomizeMaterial skins = hero.AddComponent<CustomizeMaterial>();
            skins.root = body.transform;
            skins.materialsForPlayer = Skins.Select(skin => new MaterialsArray { materials = new[] { new Material((Shader)null) { name = skin } } }).ToArray();
            body.GetComponent<SkinnedMeshRenderer>().sharedMaterials = skins.materialsForPlayer[0].materials;

            Transform hands = Make.Object("Weapons", hero.transform).transform;
            foreach (string weapon in Weapons)
            {
                PlayerWeapon playerWeapon = Make.Add<PlayerWeapon>(weapon, hands);
                playerWeapon.weaponName = weapon;
                playerWeapon.meleeWeapon = new[] { Make.Add<vMeleeWeapon>(weapon + "Melee", playerWeapon.transform, false) };
                playerWeapon.meleeAttackObjects = new vMeleeAttackObject[0];
            }

            SphereCollider focus = Make.Add<SphereCollider>("FocusChecker", hero.transform);
            focus.isTrigger = true;
            focus.radius = 5f;
            focus.gameObject.AddComponent<FocusChecker>();
            SphereCollider lockZone = Make.Add<SphereCollider>("LockChecker", hero.transform);
            lockZone.isTrigger = true;
            lockZone.radius = 2f;
            vLockChecker lockChecker = lockZone.gameObject.AddComponent<vLockChecker>();
            lockChecker.vLockOnCtrl = lockOn;
            lockChecker.buttonHandler = lockZone.gameObject.AddComponent<ButtonHandler>();
            lockChecker.buttonHandler.Name = "LockOn";
            SphereCollider checker = Make.Add<SphereCollider>("PlayerChecker", hero.transform);
            checker.isTrigger = true;
            checker.radius = 0.5f;
            checker.gameObject.AddComponent<PlayerChecker>();
            return hero;
        }

        /// <summary>
        /// A lone melee bot to fight near the spawn: it notices the hero within 4 units, hits for 10
        /// every 2 seconds, has 50 health with a health bar, and is worth one kill point.
        /// </summary>
        static void TrainingBot(Vector3 position)
        {
            GameObject bot = Make.MeleeBot("TrainingBot", position, 50f, 4f, 10).gameObject;
            bot.transform.rotation = Quaternion.LookRotation(Vector3.back);
            bot.AddComponent<BotDead>().points = 1;
        }
    }

    /// <summary>What the game scene's other builders (enemies, pupils, pickups, missions, map) hang their parts on.</summary>
    public class GameSceneParts
    {
        public Transform Canvas;
        /// <summary>The HUD, shown in MenuState.Game.</summary>
        public GameObject GamePanel;
        public GameIntreface Hud;
        public MenuManager Menu;
        public ShopController Shops;
        public PlayerController Player;
        public ChangeHeroController Heroes;
        public vGameController GameController;
        public Transform SpawnPoint;
        /// <summary>The panels of MenuState.Minimap and MenuState.Quest, with their close buttons.</summary>
        public GameObject MinimapPanel;
        public GameObject QuestPanel;
        /// <summary>The kill quests (set up by GameMissions), for the enemies' controllers to count boss kills on.</summary>
        public QuestController Quests;
        /// <summary>The sounds of the round (soundsForGame), for the builders to add theirs before it wakes.</summary>
        public SoundManager Sound;
        /// <summary>The bonus counter (its pick-up effects, AddsEffectList).</summary>
        public BonusCounter Bonuses;
    }
}
