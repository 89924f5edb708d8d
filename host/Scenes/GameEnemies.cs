using System.Collections.Generic;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    /// <summary>
    /// The game scene's enemies: the roaming mobs (BotsController on the NearWaypoints
    /// ground), the boss with its henchmen (BossesController), a stand-alone EnemyBot, the titans
    /// (LocationMobsCreator), and the round's kill counter and damage alert (KillsCounter,
    /// DamageController). Each enemy prefab holds what the game's prefabs hold: stats (BotStatManager,
    /// balance book), health bar, death (BotDead), sounds, loot (BotPrizeChance), kill-quest name
    /// (BeastName) and map mark (MapMarkDestroyer).
    /// </summary>
    /// <remarks>
    /// Around the spawn at the origin: the mobs' ground west of x -20 (a waypoint every 10 units from
    /// x -20 to -60 and z -40 to 40), so bullies are drawn 20 to 40 units from the hero (add_stats)
    /// and roam there; the boss's point south at z -60, beyond the camera's 50-unit view, with two
    /// henchmen's points at (-12, -66) and (-12, -72); the truant patrolling north at z 45 to 52; the
    /// titans east, one walking between (60, -10) and (60, 10), one rising and sinking at x 80.
    /// </remarks>
    public static class GameEnemies
    {
        /// <summary>The layer the project's settings name "Enemy".</summary>
        const int EnemyLayer = 9;

        static GameObject bully, henchman, boss, titan, goldLoot, potionLoot;

        public static void Build(GameSceneParts scene)
        {
            LayerMask.SetLayerName(EnemyLayer, "Enemy");
            if (bully == null) Prefabs();

            // The balance book's reader, one a scene (taken when another builder put it in first),
            // made before the controllers so their stats are read when they start; they take it as
            // BotsStatsLoader.Instance, the one kept from an earlier round after a reload.
            if (Object.FindObjectOfType<BotsStatsLoader>() == null) Make.Add<BotsStatsLoader>("BotsStatsLoader");

            // The bots' hit and death sounds (BotSoundEffects).
            scene.Sound.soundsForGame.Add(new Sounds { type = SoundType.BOT_HIT, clip = AudioClip.Create("bot_hit", 13230, 1, 44100, false) });
            scene.Sound.soundsForGame.Add(new Sounds { type = SoundType.BOT_DEATH, clip = AudioClip.Create("bot_death", 88200, 1, 44100, false) });

            KillsCounter kills = Make.Add<KillsCounter>("KillsCounter");
            kills.gameInterface = scene.Hud;
            Make.Add<DamageController>("DamageController").radius = 8f;

            // The mobs: up to max_numbers bullies kept 20 to 40 units around the hero (add_stats), on
            // the waypoints of their ground.
            var ground = new List<Vector3>();
            for (int x = -20; x >= -60; x -= 10)
                for (int z = -40; z <= 40; z += 10)
                    ground.Add(new Vector3(x, 0f, z));
            vWaypointArea mobGround = Area("MobWaypoints", ground.ToArray());
            Make.Add<NearWaypoints>("NearWaypoints").area = mobGround;
            BotsController bots = Make.Add<BotsController>("BotsController");
            bots.questController = scene.Quests;
            bots.botsPrefabs = new vCharacter[] { bully.GetComponent<v_AIController>() };
            bots.waypointArea = mobGround;
            bots.maxBotsNumber = 5;
            bots.minBotDistance = 20f;
            bots.maxBotDistance = 40f;
            scene.Heroes.BotsCtrl = bots;

            // The boss: rolled at the first point of its area when the hero is out of sight of it,
            // with henchmen at the others.
            BossesController bosses = Make.Add<BossesController>("BossesController");
            bosses.gameInterface = scene.Hud;
            bosses.questController = scene.Quests;
            bosses.killsCounter = kills;
            bosses.bossesPrefabs = new[] { boss };
            bosses.botsPrefabs = new vCharacter[] { henchman.GetComponent<v_AIController>() };
            bosses.maxBotsNumber = 2;
            bosses.bossWaypointArea = Area("BossWaypoints", new Vector3(0f, 0f, -60f), new Vector3(-12f, 0f, -66f), new Vector3(-12f, 0f, -72f));

            Truant(Area("TruantWaypoints", new Vector3(-6f, 0f, 45f), new Vector3(6f, 0f, 45f), new Vector3(0f, 0f, 52f)));

            LocationMobsCreator titans = Make.Add<LocationMobsCreator>("LocationMobsCreator");
            titans.TitanPrefab = titan;
            titans.waypoints = new[] { new Pathes { points = Points("TitanPath", new Vector3(60f, 0f, -10f), new Vector3(60f, 0f, 10f)) } };
            titans.stacionaryPoints = new[] { new Pathes { points = Points("TitanPits", new Vector3(80f, 0f, 0f), new Vector3(80f, 0f, 10f)) } };
        }

        static void Prefabs()
        {
            goldLoot = EngineLoop.Prefab(() => Loot("GoldLoot", PrizeType.GOLD));
            potionLoot = EngineLoop.Prefab(() => Loot("PotionLoot", PrizeType.HEALTH_POTION));

            bully = EngineLoop.Prefab(() =>
            {
                v_AIController ai = Fighter("Bully", 4f, 5, 1.5f, 1);
                ai.gameObject.AddComponent<BeastName>().Name = "Bully";
                Prizes(ai.gameObject, 5, 15);
                return ai.gameObject;
            });
            henchman = EngineLoop.Prefab(() =>
            {
                v_AIController ai = Fighter("Henchman", 4f, 5, 1.5f, 1);
                ai.gameObject.AddComponent<BeastName>().Name = "Henchman";
                Prizes(ai.gameObject, 5, 15);
                return ai.gameObject;
            });
            boss = EngineLoop.Prefab(() =>
            {
                v_AIController ai = Fighter("Boss", 5f, 10, 2f, 2);
                GameObject plate = Make.Object("NamePlate", ai.transform);
                plate.transform.localPosition = new Vector3(0f, 2.5f, 0f);
                plate.AddComponent<BossNameUI>().BossNameText = Make.Text("BossName", plate.transform, "BOSS");
                Prizes(ai.gameObject, 50, 100);
                return ai.gameObject;
            });
            titan = EngineLoop.Prefab(() =>
            {
                GameObject go = Make.Object("Titan");
                go.layer = EnemyLayer;
                go.transform.localScale = new Vector3(8f, 8f, 8f);
                go.AddComponent<Animator>();
                go.AddComponent<TitanController>();
                return go;
            });
        }

        /// <summary>
        /// A melee bot: tagged "Enemy", it notices the hero within detect units, loses it beyond 15,
        /// and hits for damage every attackInterval seconds (BotStatManager puts the balance book's
        /// health and damage on it); it has a health bar, a map mark that goes at its death
        /// (MapMarkDestroyer), hit and death sounds (BotSoundEffects), a body hidden far from the hero
        /// (DisableMesh) and is worth points (BotDead).
        /// </summary>
        static v_AIController Fighter(string name, float detect, int damage, float attackInterval, int points)
        {
            v_AIController ai = Make.MeleeBot(name, Vector3.zero, 50f, detect, damage);
            GameObject bot = ai.gameObject;
            bot.layer = EnemyLayer;
            ai.lostTargetDistance = 15f;
            ai.attackInterval = attackInterval;
            bot.AddComponent<BotStatManager>();
            bot.AddComponent<BotDead>().points = points;
            bot.AddComponent<AudioSource>();
            bot.AddComponent<BotSoundEffects>();
            Mark(bot).AddComponent<MapMarkDestroyer>();
            // The body's renderer, switched off while the hero is beyond the camera's far plane.
            GameObject body = Make.Object("Body", bot.transform);
            body.AddComponent<SkinnedMeshRenderer>();
            body.AddComponent<DisableMesh>();
            return ai;
        }

        /// <summary>The loot a death may drop: gold always, worth min to max coins, a health potion one time in four.</summary>
        static void Prizes(GameObject bot, int minGold, int maxGold)
        {
            bot.AddComponent<BotPrizeChance>().prizesList = new List<BotPrize>
            {
                new BotPrize { type = PrizeType.GOLD, chance = 1f, Prefab = goldLoot, minValue = minGold, maxValue = maxGold },
                new BotPrize { type = PrizeType.HEALTH_POTION, chance = 0.25f, Prefab = potionLoot },
            };
        }

        /// <summary>A pickup the hero's trigger takes (Bonus).</summary>
        static GameObject Loot(string name, PrizeType type)
        {
            GameObject loot = Make.Object(name);
            SphereCollider trigger = loot.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 0.5f;
            loot.AddComponent<Bonus>().prizeType = type;
            return loot;
        }

        /// <summary>The enemy's mark on the map, above it.</summary>
        static GameObject Mark(GameObject owner)
        {
            GameObject mark = Make.Object("EnemyMark", owner.transform);
            mark.AddComponent<MapMark>();
            mark.AddComponent<SpriteRenderer>().sprite = Make.Sprite("mark_enemy");
            return mark;
        }

        /// <summary>
        /// The truant, a stand-alone EnemyBot: it patrols its waypoints, chases the hero within 10
        /// units, hits for 8 in reach, has 40 health with a health bar and its map mark.
        /// </summary>
        static void Truant(vWaypointArea area)
        {
            GameObject go = Make.Object("Truant");
            go.tag = "Enemy";
            go.layer = EnemyLayer;
            go.transform.position = area.waypoints[0].position;
            go.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<NavMeshAgent>().speed = 2f;
            go.AddComponent<Animator>();
            vMeleeWeapon fist = Make.Add<vMeleeWeapon>("Fist", go.transform);
            fist.damage = new vDamage(8);
            fist.staminaCost = 0f;
            go.AddComponent<vMeleeManager>().rightWeapon = fist;
            EnemyBot bot = go.AddComponent<EnemyBot>();
            bot.maxHealth = 40f;
            bot.playerDistance = 10f;
            bot.playerLostDistance = 15f;
            bot.pathArea = area;
            bot.MapMark = Mark(go);
            Make.Add<v_SpriteHealth>("HealthSprite", go.transform);
            go.AddComponent<BotDead>().points = 1;
            go.AddComponent<AudioSource>();
            go.AddComponent<BotSoundEffects>();
            go.AddComponent<BeastName>().Name = "Truant";
            Prizes(go, 5, 15);
        }

        static vWaypointArea Area(string name, params Vector3[] points)
        {
            vWaypointArea area = Make.Add<vWaypointArea>(name);
            area.waypoints = points.Select((p, i) =>
            {
                vWaypoint w = Make.Add<vWaypoint>(name + "Point" + (i + 1), area.transform);
                w.transform.position = p;
                return w;
            }).ToList();
            return area;
        }

        static Transform[] Points(string name, params Vector3[] points)
        {
            Transform parent = Make.Object(name).transform;
            return points.Select((p, i) =>
            {
                Transform t = Make.Object(name + (i + 1), parent).transform;
                t.position = p;
                return t;
            }).ToArray();
        }
    }
}
