using System.Collections.Generic;
using Invector;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game scene's missions, quests and doors: the mission manager with its two
    /// templates (the missions sheet's Cleanup and Key Hunt), the step list on the HUD, the mission
    /// targets (troublemakers to defeat, the key to find, the storeroom to reach), the doors, the
    /// hero's backpack, and the kill quests with their panel.
    /// </summary>
    /// <remarks>
    /// North-east of the spawn at the origin: a SIMPLE door at (10, 5) on the way to two
    /// troublemakers at (20, 10); the key's place at (20, 20); the storeroom at (30, 20) behind a
    /// KEY door at x 26; three vandals 6 units apart at (16-28, 28); a prefect patrolling between
    /// (35, 26) and (35, 34) through a ONE_SIDE door at z 30.
    /// </remarks>
    public static class GameMissions
    {
        static MissionTemplate[] templates;
        static GameObject keyPrefab;

        public static void Build(GameSceneParts scene)
        {
            // The hero's backpack, where the key goes (the first one awake holds it).
            foreach (GameObject hero in scene.Heroes.HeroesPrefabs)
                if (hero.GetComponentInChildren<PlayerBackPack>(true) == null)
                    EngineLoop.Prefab(() => Make.Add<PlayerBackPack>("BackPack", hero.transform).gameObject);

            // The HUD's step list: one row (MissionItem) a step, copied from the hidden template row.
            MissionsPanel panel = Make.Ui("MissionsPanel", scene.GamePanel.transform).AddComponent<MissionsPanel>();
            panel.GridLayout = Make.Ui("MissionSteps", panel.transform).AddComponent<GridLayoutGroup>();
            MissionItem row = Make.Ui("MissionItem", panel.GridLayout.transform).AddComponent<MissionItem>();
            row.DescText = Make.Text("StepText", row.transform);
            row.ProgressText = Make.Text("StepProgress", row.transform);
            panel.ItemPrefab = row;

            // The key of a key step is put at one of these waypoints.
            vWaypointArea keyPlaces = Make.Add<vWaypointArea>("KeyPlaces");
            vWaypoint keyPlace = Make.Add<vWaypoint>("KeyPlace", keyPlaces.transform);
            keyPlace.transform.position = new Vector3(20f, 0f, 20f);
            keyPlaces.waypoints = new List<vWaypoint> { keyPlace };

            MissionManager missions = Make.Add<MissionManager>("MissionManager");
            missions.MissionsPrefabs = Templates();
            missions.ExtraMissionsPrefabs = new MissionTemplate[0];
            missions.missionPanel = panel;
            missions.stepSoundComplete = AudioClip.Create("step_complete", 44100, 1, 44100, false);
            missions.missionSoundComplete = AudioClip.Create("mission_complete", 88200, 1, 44100, false);
            missions.waypointArea = keyPlaces;
            missions.missionKey = keyPrefab.transform;

            Troublemaker(new Vector3(20f, 0f, 10f));
            Troublemaker(new Vector3(21f, 0f, 10f));
            MissionObject storeroom = Make.Add<MissionObject>("Storeroom");
            storeroom.transform.position = new Vector3(30f, 0f, 20f);
            storeroom.objectName = "STOREROOM";
            storeroom.type = TargetType.REACH;
            SphereCollider room = storeroom.gameObject.AddComponent<SphereCollider>();
            room.isTrigger = true;
            room.radius = 1.5f;

            Door("SimpleDoor", DoorType.SIMPLE, new Vector3(10f, 0f, 4f), Vector3.forward);
            Door("StoreroomDoor", DoorType.KEY, new Vector3(26f, 0f, 19f), Vector3.forward);
            Door("BackDoor", DoorType.ONE_SIDE, new Vector3(34f, 0f, 30f), Vector3.right);
            vWaypointArea round = Make.Add<vWaypointArea>("PrefectRound");
            vWaypoint inside = Make.Add<vWaypoint>("PrefectInside", round.transform);
            inside.transform.position = new Vector3(35f, 0f, 34f);
            vWaypoint outside = Make.Add<vWaypoint>("PrefectOutside", round.transform);
            outside.transform.position = new Vector3(35f, 0f, 26f);
            round.waypoints = new List<vWaypoint> { inside, outside };
            v_AIController prefect = Bot("Prefect", new Vector3(35f, 0f, 26f), 60f);
            prefect.pathArea = round;

            for (int i = 0; i < 3; i++) Bot("Vandal", new Vector3(16f + 6f * i, 0f, 28f), 20f).gameObject.AddComponent<BeastName>().Name = "Vandal";

            Quests(scene);
        }

        /// <summary>
        /// The kill quests: two slots, the first for a vandal, the second for a troublemaker (then a
        /// bully), each asking 1 to 3 kills; the quest panel (MenuState.Quest) shows each slot's
        /// "Defeat X k/N" and its prize button, the HUD the boss to defeat and the bosses defeated.
        /// </summary>
        static void Quests(GameSceneParts scene)
        {
            QuestController quests = scene.Quests;
            quests.MenuController = scene.Menu;
            quests.MonsterNames = new[] { "Vandal", "Troublemaker", "Bully" };
            quests.startN = 3;
            quests.maxN = 6;

            // The quest interface lives beside the panels, awake while the quest panel is shut.
            QuestUI ui = Make.Add<QuestUI>("QuestUI", scene.Canvas);
            ui.QuestButtonImage = scene.Hud.QuestButtonImage;
            ui.ExtraQuestElements = new ExtraQuestUI[2];
            for (int i = 0; i < ui.ExtraQuestElements.Length; i++)
            {
                Transform slot = Make.Ui("QuestSlot" + (i + 1), scene.QuestPanel.transform).transform;
                ui.ExtraQuestElements[i].QuestText = Make.Text("QuestText", slot);
                ui.ExtraQuestElements[i].QuestButton = Make.Button("PrizeButton" + (i + 1), slot, null, "0");
            }
            ui.BossKillCounterText = Make.Text("BossKillsText", scene.QuestPanel.transform, "0");
            ui.BossText = Make.Text("BossQuestText", scene.QuestPanel.transform);
            ui.TaskBossText = Make.Text("TaskBossText", scene.GamePanel.transform);
            quests.QuestInterface = ui;

            // Opening the quests shows their progress and stops the button's blinking.
            scene.Hud.QuestPanelButton.onClick.AddListener(quests.OpenQuestPanel);
            scene.Hud.QuestPanelButton.onClick.AddListener(ui.StopAnimation);
        }

        /// <summary>
        /// Cleanup: defeat two troublemakers. Key Hunt: defeat the troublemaker, find the key
        /// (spawned at a key place), then open the storeroom (behind the KEY door) once the others
        /// are done. Rewards as the missions sheet gives them.
        /// </summary>
        static MissionTemplate[] Templates()
        {
            if (templates != null) return templates;
            MissionObject troublemaker = Target("TROUBLEMAKER", TargetType.DESTROY);
            MissionObject storeroom = Target("STOREROOM", TargetType.REACH);
            keyPrefab = EngineLoop.Prefab(() =>
            {
                GameObject key = Make.Object("MissionKey");
                SphereCollider trigger = key.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 1f;
                MissionObject target = key.AddComponent<MissionObject>();
                target.objectName = "KEY";
                target.type = TargetType.CAPTURE;
                return key;
            });
            MissionObject key = keyPrefab.GetComponent<MissionObject>();
            templates = new[]
            {
                Make.Asset<MissionTemplate>(t =>
                {
                    t.name = t.MissionName = "cleanup";
                    t.MissionDescription = "Defeat the troublemakers";
                    t.money = 300;
                    t.Icon = Make.Sprite("cleanup");
                    t.steps = new List<Step>
                    {
                        Step("Defeat the troublemakers", TargetType.DESTROY, 2, troublemaker),
                    };
                    t.rewards = new List<Reward>();
                }),
                Make.Asset<MissionTemplate>(t =>
                {
                    t.name = t.MissionName = "key hunt";
                    t.MissionDescription = "Find the key and open the door";
                    t.money = 500;
                    t.Icon = Make.Sprite("key_hunt");
                    // Its steps one after another: the step sound after each, the mission's sound after the last.
                    t.inOrder = true;
                    t.steps = new List<Step>
                    {
                        Step("Defeat the troublemaker", TargetType.DESTROY, 1, troublemaker),
                        Step("Find the key", TargetType.CAPTURE, 1, key),
                        Step("Open the storeroom", TargetType.REACH, 1, storeroom, true),
                    };
                    t.rewards = new List<Reward>();
                }),
            };
            return templates;
        }

        static Step Step(string description, TargetType type, int count, MissionObject target, bool afterTheOthers = false)
        {
            return new Step
            {
                Description = description,
                StepType = type,
                Count = count,
                Targets = new[] { target },
                prevStepsForCompleted = afterTheOthers,
                SpawnPoints = new Transform[0],
            };
        }

        /// <summary>A target as a template's step names it.</summary>
        static MissionObject Target(string name, TargetType type)
        {
            return EngineLoop.Prefab(() =>
            {
                MissionObject target = Make.Add<MissionObject>(name);
                target.objectName = name;
                target.type = type;
                return target.gameObject;
            }).GetComponent<MissionObject>();
        }

        /// <summary>A troublemaker: a mission target to defeat, marked while a step wants it, and a quest monster.</summary>
        static void Troublemaker(Vector3 position)
        {
            v_AIController bot = Bot("Troublemaker", position, 20f);
            MissionObject target = bot.gameObject.AddComponent<MissionObject>();
            target.objectName = "TROUBLEMAKER";
            target.type = TargetType.DESTROY;
            MissionTargetChecker marker = bot.gameObject.AddComponent<MissionTargetChecker>();
            marker.targetParticle = Make.Add<ParticleSystem>("TargetParticle", bot.transform);
            bot.gameObject.AddComponent<BeastName>().Name = "Troublemaker";
        }

        /// <summary>A melee bot as the training bot is made: it notices the hero within 3 units and hits for 5 every 2 seconds.</summary>
        static v_AIController Bot(string name, Vector3 position, float health)
        {
            v_AIController ai = Make.MeleeBot(name, position, health, 3f, 5);
            ai.gameObject.AddComponent<BotDead>();
            return ai;
        }

        /// <summary>
        /// A door hinged at hinge, 2 units wide along alongWall (the child NAME + "Leaf" marks its
        /// middle); it swings a quarter turn about the vertical in 2 seconds for whoever enters the
        /// 3-unit-deep zone on both sides of it.
        /// </summary>
        public static void Door(string name, DoorType type, Vector3 hinge, Vector3 alongWall)
        {
            DoorController door = Make.Add<DoorController>(name);
            door.transform.position = hinge;
            door.doorType = type;
            door.rotateDirection = Vector3.up;
            Make.Object(name + "Leaf", door.transform).transform.localPosition = alongWall;
            BoxCollider zone = door.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = alongWall + Vector3.up * 1.5f;
            zone.size = new Vector3(alongWall.x != 0f ? 2f : 3f, 3f, alongWall.z != 0f ? 2f : 3f);
        }
    }
}
