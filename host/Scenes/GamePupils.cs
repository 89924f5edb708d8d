using System.Collections.Generic;
using Invector;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace Host
{
    /// <summary>
    /// The game scene's pupils, on the west of the grounds: the school entrance (where
    /// pupils come in, and where fleeing pupils leave by ExitFromSchool), a door on their way in, the
    /// sorter that hands entering pupils to the places (the school, the stadium's track and stands,
    /// the swimming pool, the tennis court's line and court), the classrooms with their chairs, the
    /// schoolyard of the free pupils, and the armchair where the hero trains (StudyController and
    /// its buttons).
    /// SimpleBotsController runs them all, with the pupils' stats from the balance book.
    /// </summary>
    public static class GamePupils
    {
        static GameObject pupilPrefab, chairSeatPrefab, armChairSeatPrefab;

        public static void Build(GameSceneParts scene)
        {
            // The balance book's reader and the hits' alarm are one a scene: taken when another
            // builder has put them in already.
            BotsStatsLoader statsLoader = Object.FindObjectOfType<BotsStatsLoader>();
            if (statsLoader == null) statsLoader = Make.Add<BotsStatsLoader>("BotsStatsLoader");
            if (Object.FindObjectOfType<DamageController>() == null) Make.Add<DamageController>("DamageController");

            Transform school = Make.Object("SchoolGrounds").transform;

            // The entrance: its waypoint is where pupils flee to; its trigger lets them out.
            vWaypointArea entrance = Area("SchoolEntrance", school, new Vector3(-10f, 0f, -2f));
            Trigger(entrance.gameObject, new Vector3(2f, 2f, 2f)).gameObject.AddComponent<ExitFromSchool>();

            // The sorter: entering pupils patrol to its point and are handed to a place in its trigger.
            vWaypointArea sorter = Area("PupilSorter", school, new Vector3(-10f, 0f, 4f));
            Trigger(sorter.gameObject, new Vector3(2f, 2f, 2f)).gameObject.AddComponent<PupilSorter>();
            // The door on the pupils' way in, between the entrance and the sorter; it opens for them.
            GameMissions.Door("EntranceDoor", DoorType.SIMPLE, new Vector3(-11f, 0f, 2f), Vector3.right);

            // The places, each with the waypoint area new pupils are put in.
            School building = Place<School>("School", school, 1, new Vector3(-17f, 0f, 2f), new Vector3(-17f, 0f, 6f));
            building.schoolArea = building.GetComponent<vWaypointArea>();

            RunningPlace stadium = Place<RunningPlace>("Stadium", school, 3, new Vector3(-13f, 0f, 12f), new Vector3(-7f, 0f, 12f));
            stadium.runningArea = stadium.GetComponent<vWaypointArea>();
            foreach (vWaypoint lane in stadium.runningArea.waypoints)
                for (int i = 0; i < 2; i++)
                {
                    vPoint point = Make.Add<vPoint>("TrackPoint", lane.transform);
                    point.transform.position = lane.position + new Vector3(0f, 0f, i == 0 ? -2f : 2f);
                    point.timeToStay = 1f;
                    lane.subPoints.Add(point);
                }
            stadium.watchersArea = Area("Stands", stadium.transform, new Vector3(-11f, 0f, 16f), new Vector3(-9f, 0f, 16f));

            SwimPool pool = Place<SwimPool>("SwimPool", school, 1, new Vector3(-17f, 0f, 11f), new Vector3(-17f, 0f, 13f));
            pool.swimpoolArea = pool.GetComponent<vWaypointArea>();

            TennisPlace tennis = Place<TennisPlace>("TennisCourt", school, 2, new Vector3(-16f, 0f, 19f));
            tennis.tennisCourtArea = tennis.GetComponent<vWaypointArea>();
            tennis.formationLineArea = Area("TennisLine", tennis.transform, new Vector3(-18f, 0f, 17f));

            // The classrooms: their pupils patrol between two desks and sit on the chairs beside them.
            vWaypointArea classrooms = Area("Classrooms", school, new Vector3(-18f, 0f, -10f), new Vector3(-16f, 0f, -10f));
            Chair("ClassChair", school, new Vector3(-18f, 0f, -13f), Vector3.forward, false);
            Chair("ClassChair", school, new Vector3(-16f, 0f, -13f), Vector3.forward, false);

            vWaypointArea yard = Area("SchoolYard", school, new Vector3(-7f, 0f, -10f), new Vector3(-5f, 0f, -10f));

            SimpleBotsController bots = Make.Add<SimpleBotsController>("SimpleBotsController");
            bots.statsLoader = statsLoader;
            bots.questController = scene.Quests;
            bots.enterToSchool = entrance.transform;
            bots.sorterArea = sorter.transform;
            bots.schoolRoomsArea = classrooms;
            bots.mainSchoolArea = yard;
            bots.pupilsPrefabs = new[] { PupilPrefab().GetComponent<Pupil>() };
            bots.places = new List<ObjectPlace>();
            bots.maxPupils = 8;
            bots.maxPupilsInClasses = 3;
            bots.maxFreePupils = 1;

            // The armchair the hero trains in, near the spawn and facing it, and the training's panel and button.
            Chair("ArmChair", null, scene.SpawnPoint.position + new Vector3(-4f, 0f, -4f), new Vector3(1f, 0f, 1f), true);
            StudyElementsUI ui = Make.Ui("StudyElements", scene.GamePanel.transform).AddComponent<StudyElementsUI>();
            ui.studyPanel = Make.Ui("StudyPanel", ui.transform);
            ui.studyPanelText = Make.Text("StudyText", ui.studyPanel.transform);
            ui.joystick = scene.GamePanel.transform.Find("MoveJoystick").gameObject;
            ui.weaponPanel = scene.GamePanel.transform.Find("WeaponPanel").gameObject;
            ui.attackButton = scene.Hud.AttackButton;
            StudyController study = Make.Add<StudyController>("StudyController");
            study.gameInterface = ui;
            study.trainingTimer = 5f;
            ui.actionButton = Make.Button("StudyButton", ui.transform, study.StartLearning, "STUDY");
        }

        /// <summary>A place pupils are handed to, holding at most max of them, on its waypoint area.</summary>
        static T Place<T>(string name, Transform parent, int max, params Vector3[] points) where T : ObjectPlace
        {
            T place = Area(name, parent, points).gameObject.AddComponent<T>();
            place.pupils = new List<Pupil>();
            place.pupilsMax = max;
            return place;
        }

        /// <summary>A waypoint area with one waypoint at each of the points, the area at the first.</summary>
        static vWaypointArea Area(string name, Transform parent, params Vector3[] points)
        {
            vWaypointArea area = Make.Add<vWaypointArea>(name, parent);
            area.transform.position = points[0];
            foreach (Vector3 p in points)
            {
                vWaypoint waypoint = Make.Add<vWaypoint>(name + "Point", area.transform);
                waypoint.transform.position = p;
                waypoint.timeToStay = 2f;
                area.waypoints.Add(waypoint);
            }
            return area;
        }

        static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = size;
            return box;
        }

        /// <summary>A chair (or armchair) facing as given, whose StudyPlaceCreator puts the seat in front of it.</summary>
        static void Chair(string name, Transform parent, Vector3 position, Vector3 facing, bool isArmChair)
        {
            GameObject chair = Make.Object(name, parent);
            chair.transform.position = position;
            chair.transform.rotation = Quaternion.LookRotation(facing);
            StudyPlaceCreator creator = chair.AddComponent<StudyPlaceCreator>();
            creator.studyPlacePrefab = StudyPlacePrefab(isArmChair).transform;
            creator.isArmChair = isArmChair;
        }

        /// <summary>The seat: a trigger that seats pupils and offers the hero its training; an armchair's is reached from all round it.</summary>
        static GameObject StudyPlacePrefab(bool isArmChair)
        {
            if (chairSeatPrefab == null)
            {
                chairSeatPrefab = Seat(1f);
                armChairSeatPrefab = Seat(3f);
            }
            return isArmChair ? armChairSeatPrefab : chairSeatPrefab;
        }

        static GameObject Seat(float size)
        {
            return EngineLoop.Prefab(() =>
            {
                GameObject seat = Make.Object("StudyPlace");
                Trigger(seat, new Vector3(size, 2f, size));
                seat.AddComponent<ArmChairObject>();
                return seat;
            });
        }

        /// <summary>
        /// A pupil: body and kinematic rigidbody (for the triggers), the navigation agent, the pupil's
        /// AI, its stats (set from the pupils sheet), a health bar, and the coins its death costs.
        /// </summary>
        static GameObject PupilPrefab()
        {
            if (pupilPrefab == null)
                pupilPrefab = EngineLoop.Prefab(() =>
                {
                    GameObject go = Make.Object("Schoolkid");
                    go.tag = "Pupil";
                    go.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
                    go.AddComponent<Rigidbody>().isKinematic = true;
                    go.AddComponent<NavMeshAgent>();
                    Pupil pupil = go.AddComponent<Pupil>();
                    pupil.onIdle = new UnityEvent();
                    pupil.onRunToPoint = new UnityEvent();
                    pupil.onPatrol = new UnityEvent();
                    pupil.randomWaypoints = true;
                    go.AddComponent<BotStatManager>();
                    Make.Add<v_SpriteHealth>("HealthSprite", go.transform);
                    PenaltyKill penalty = go.AddComponent<PenaltyKill>();
                    penalty.moneyPenalty = 10;
                    penalty.penaltyMessage = "You killed a pupil!";
                    return go;
                });
            return pupilPrefab;
        }
    }
}
