using System.Collections.Generic;
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game scene's chests, pickups and totems: the chests controller with its chest
    /// points and chest prefab (gold and potion prizes or none), an EXTRA chest, and the open-chest
    /// button on the HUD; bonus pickups of gold, a potion and a named consumable; a bot armed with
    /// a stick that drops the stick's pickup when it dies; the totems controller with a timer on
    /// the HUD for each boost totem, and the boost assets.
    /// </summary>
    public static class GamePickups
    {
        /// <summary>The boost totems of the balance book (totems.csv); RESSURRECTION is the lose panel's.</summary>
        static readonly string[] BoostTotems = { "DAMAGE", "HEALTH", "STAMINA" };

        static GameObject goldPrize, potionPrize, chestPrefab, stickItem;

        public static void Build(GameSceneParts scene)
        {
            Transform hud = scene.GamePanel.transform;
            scene.Sound.soundsForGame.Add(new Sounds { type = SoundType.CHEST, clip = Clip("chest", 1f) });
            scene.Sound.soundsForGame.Add(new Sounds { type = SoundType.MONEY, clip = Clip("money", 0.5f) });
            scene.Sound.soundsForGame.Add(new Sounds { type = SoundType.PICK_WEAPON, clip = Clip("pick_weapon", 1f) });

            // What a pickup shows where it was taken (BonusCounter.UseAddBonusEffect); a named
            // consumable shows the gold one.
            scene.Bonuses.AddsEffectList.Add(new BonusEffect { type = PrizeType.GOLD, particle = Make.Add<ParticleSystem>("GoldPickEffect", scene.Bonuses.transform), time = 1f });
            scene.Bonuses.AddsEffectList.Add(new BonusEffect { type = PrizeType.HEALTH_POTION, particle = Make.Add<ParticleSystem>("PotionPickEffect", scene.Bonuses.transform), time = 1f });

            Chests(scene, hud);
            Pickups(scene.SpawnPoint.position);
            ArmedBot(scene.SpawnPoint.position + new Vector3(10f, 0f, 0f));
            Totems(scene, hud);
        }

        static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        /// <summary>
        /// The chests: a point 12 units west of the spawn (far enough to get a chest) and one beside
        /// the spawn (too near, left empty), a chest prefab that rises from under the ground, an
        /// EXTRA chest standing south-east of the spawn, and the open-chest button on the HUD,
        /// hidden until a chest is in reach.
        /// </summary>
        static void Chests(GameSceneParts scene, Transform hud)
        {
            if (chestPrefab == null)
            {
                goldPrize = EngineLoop.Prefab(() => Prize("Gold", PrizeType.GOLD).gameObject.AddComponent<Gold>().gameObject);
                potionPrize = EngineLoop.Prefab(() => Prize("HealthPotion", PrizeType.HEALTH_POTION).gameObject.AddComponent<HealthPotion>().gameObject);
                chestPrefab = EngineLoop.Prefab(() => Chest("Chest").gameObject);
            }

            ChestsController chests = Make.Add<ChestsController>("ChestsController");
            chests.minRange = 10f;
            // A simple chest holds gold or a potion, or is empty (NONE), less often for a luckier hero;
            // the EXTRA chest always holds a prize.
            chests.Prizes = new[]
            {
                new ChestPrizes
                {
                    chestType = ChestType.SIMPLE,
                    chestPrizes = new List<PrizesPrefabs>
                    {
                        new PrizesPrefabs { type = PrizeType.GOLD, prizeObject = goldPrize, chance = 50f },
                        new PrizesPrefabs { type = PrizeType.HEALTH_POTION, prizeObject = potionPrize, chance = 30f },
                        new PrizesPrefabs { type = PrizeType.NONE, chance = 10f },
                    },
                },
                new ChestPrizes
                {
                    chestType = ChestType.EXTRA,
                    chestPrizes = new List<PrizesPrefabs>
                    {
                        new PrizesPrefabs { type = PrizeType.GOLD, prizeObject = goldPrize, chance = 50f },
                        new PrizesPrefabs { type = PrizeType.HEALTH_POTION, prizeObject = potionPrize, chance = 50f },
                    },
                },
            };
            chests.ChestsPrefabs = new[] { chestPrefab.GetComponent<Chest>() };
            Transform points = Make.Object("ChestPoints").transform;
            chests.ChestPointsRoot = points;
            Transform far = Make.Object("ChestPoint1", points).transform;
            far.position = scene.SpawnPoint.position + new Vector3(-12f, -1f, 0f);
            far.rotation = Quaternion.LookRotation(Vector3.left);
            Make.Object("ChestPoint2", points).transform.position = scene.SpawnPoint.position + new Vector3(2f, -1f, 2f);
            scene.Heroes.ChestsCtrl = chests;
            Chest extra = Chest("ExtraChest");
            extra.type = ChestType.EXTRA;
            extra.canMoved = false;
            extra.transform.position = scene.SpawnPoint.position + new Vector3(6f, 0f, -6f);
            chests.OpenChestButton = Make.Button("OpenChestButton", hud, chests.OpenCurrentChest, "OPEN").gameObject;
            chests.OpenChestButton.SetActive(false);
        }

        /// <summary>
        /// A chest as its prefab holds it: a trigger the hero's checker meets within reach, the lid
        /// that opens 60 degrees, the sparkle of a full chest, its map mark; it rises one unit from
        /// under the ground when made or closed and sinks back a while after it is opened.
        /// </summary>
        static Chest Chest(string name)
        {
            Chest chest = Make.Add<Chest>(name);
            BoxCollider zone = chest.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = new Vector3(0f, 0.5f, 0f);
            zone.size = new Vector3(2f, 1.5f, 2f);
            chest.chestLid = Make.Object("Lid", chest.transform).transform;
            chest.chestLid.localPosition = new Vector3(0f, 0.5f, -0.3f);
            chest.chestLidEuler = new Vector3(-1f, 0f, 0f);
            chest.chestLidAngle = 60f;
            Make.Add<ParticleSystem>("Sparkle", chest.transform);
            chest.MapMark = Make.Object("ChestMark", chest.transform);
            chest.canMoved = true;
            chest.distance = 1f;
            chest.moveSpeed = 1f;
            return chest;
        }

        /// <summary>A pickup: a Bonus of its type with a trigger the hero walks into.</summary>
        static Bonus Prize(string name, PrizeType type, Vector3 position = default(Vector3))
        {
            Bonus bonus = Make.Add<Bonus>(name);
            bonus.prizeType = type;
            bonus.transform.position = position;
            BoxCollider zone = bonus.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(1.6f, 2.5f, 1.6f);
            return bonus;
        }

        /// <summary>Bonuses lying south of the spawn: 5 coins, a health potion, and one named consumable.</summary>
        static void Pickups(Vector3 spawn)
        {
            Prize("GoldBonus", PrizeType.GOLD, spawn + new Vector3(0f, 0f, -5f)).value = 5;
            Prize("PotionBonus", PrizeType.HEALTH_POTION, spawn + new Vector3(0f, 0f, -8f));
            Prize("ConsumableBonus", PrizeType.NONE, spawn + new Vector3(0f, 0f, -11f)).bonusName = "Health Potion";
        }

        /// <summary>
        /// A bot armed with a stick (WeaponCustomize equips it): it notices the hero within 4 units,
        /// hits for 5 every 2 seconds and has 30 health; when it dies its stick falls and its
        /// WeaponSpawner drops the stick's pickup (always, ChanceRate 1).
        /// </summary>
        static void ArmedBot(Vector3 position)
        {
            if (stickItem == null)
            {
                stickItem = EngineLoop.Prefab(() =>
                {
                    WeaponItem item = Make.Add<WeaponItem>("StickItem");
                    item.WeaponName = "STICK";
                    BoxCollider zone = item.gameObject.AddComponent<BoxCollider>();
                    zone.isTrigger = true;
                    zone.size = new Vector3(1.6f, 2.5f, 1.6f);
                    return item.gameObject;
                });
            }

            v_AIController ai = Make.MeleeBot("ArmedBot", position, 30f, 4f, 5, "BotStick");
            GameObject bot = ai.gameObject;
            bot.transform.rotation = Quaternion.LookRotation(Vector3.left);
            vMeleeWeapon stick = bot.GetComponent<vMeleeManager>().rightWeapon;
            WeaponSpawner spawner = stick.gameObject.AddComponent<WeaponSpawner>();
            spawner.aiController = ai;
            spawner.WeaponPrefab = stickItem.transform;
            spawner.ChanceRate = 1f;
            bot.AddComponent<WeaponCustomize>().weapons = new[] { new WeaponPair { rightWeapon = stick } };
        }

        /// <summary>
        /// The totems: a timer on the HUD for each boost totem (its seconds and a bar), the boost assets
        /// (each 20 % for 60 seconds, as the balance book's totems), and the controller that runs
        /// the bought ones.
        /// </summary>
        static void Totems(GameSceneParts scene, Transform hud)
        {
            // On the canvas, so it wakes before the hero is spawned: the boosts start with the round
            // (startRoundAction), once PlayerController has set the hero's stats.
            TotemsController totems = Make.Add<TotemsController>("TotemsController", scene.Canvas);
            totems.TotemShopController = (TotemShop)scene.Shops.shops.First(s => s.shopType == ShopType.TOTEM);
            totems.MenuController = scene.Menu;
            totems.PlayerController = scene.Player;
            totems.checkingTime = 1f;
            totems.Items = BoostTotems.Select(name =>
            {
                string title = name.Substring(0, 1) + name.Substring(1).ToLower();
                TotemItem item = Make.Add<TotemItem>(title + "TotemItem", hud);
                item.TotemName = name;
                item.BoostSlider = Make.Image(title + "TotemBar", item.transform);
                item.BoostSlider.type = Image.Type.Filled;
                item.BoostText = Make.Text(title + "TotemText", item.transform);
                return item;
            }).ToArray();
            totems.PlayerBoosters = new Boost[]
            {
                Boost(Make.Asset<DamageBoost>(), "DAMAGE", "Hits 20 % harder"),
                Boost(Make.Asset<HealthBoost>(), "HEALTH", "20 % more health"),
                Boost(Make.Asset<StaminaBoost>(), "STAMINA", "20 % more stamina"),
            };
        }

        static Boost Boost(Boost boost, string totem, string description)
        {
            boost.name = totem;
            boost.totemName = totem;
            boost.type = UnitType.PERCENT;
            boost.value = 20f;
            boost.time = 60f;
            boost.description = description;
            return boost;
        }
    }
}
