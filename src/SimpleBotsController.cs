/*
 * Spawns and manages the school's pupil bots around the player. Start spawns an opening group that
 * walks to the sorter. Then CheckPupilNumbers and CheckPupilsInClasses run as coroutines that wait
 * for the player controller and loop every three seconds until the player dies. They top up pupils
 * at places, free pupils in the main area and pupils in classrooms, and cull or move them by their
 * distance to the player. The sorter's trigger hands arriving pupils to CheckPupil. Each pupil's
 * death event calls RemovePupil, which drops it from the lists and from every place.
 */
using Invector;
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleBotsController : MonoBehaviour
{
    [Header("Controllers:")]
    public BotsStatsLoader statsLoader;
    public QuestController questController;
    [Header("Elements:")]
    public Transform enterToSchool;
    public Transform sorterArea;
    [HideInInspector]
    public vWaypointArea enterToSchoolArea;
    public vWaypointArea schoolRoomsArea;
    [Header("Prefabs:")]
    public Pupil[] pupilsPrefabs;
    private PupilSorter sorter;
    [Header("Buildings:")]
    public List<ObjectPlace> places;
    //Maximum entering pupils
    [Range(5, 30)]
    public int maxPupils = 25;
    [Range(3, 20)]
    public int maxPupilsInClasses = 10;
    /// <summary>
    /// Cached waits reused by the coroutines: 0.2 s for polling, 3 s between passes.
    /// </summary>
    private YieldInstruction yi = new WaitForSeconds(0.2f);
    private YieldInstruction yiCheck = new WaitForSeconds(3f);
    private vThirdPersonController tpc;
    private List<Pupil> pupilsList = new List<Pupil>();
    private List<Pupil> pupilsInClassesList = new List<Pupil>();
    private Transform playerTransform;
    private Coroutine checkCoroutine, classesPupilsCoroutine;
    //Distance square to Camera.main.farclipPlane rendering camera distance
    private float sqrDistance = 40 * 40;
    /// <summary>
    /// Replaced in Awake by four times the squared far clip distance.
    /// </summary>
    private float sqrToPlayerDistance = 80 * 80;
    private float cameraSqrDistance = 40 * 40;

    [Header("Free pupils components:")]
    public vWaypointArea mainSchoolArea;
    [Range(1, 10)]
    public int maxFreePupils = 5;
    private List<Pupil> freePupilsList = new List<Pupil>();

    public static SimpleBotsController Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        // cameraSqrDistance is the squared far clip distance. Doubling a distance quadruples its
        // square, so the player range covers twice the far plane: a far plane of 50 gives 2500 and
        // 10000.
        cameraSqrDistance = Camera.main.farClipPlane * Camera.main.farClipPlane;
        sqrToPlayerDistance = cameraSqrDistance * 4;

        if (sorterArea)
        {
            sorter = sorterArea.GetComponent<PupilSorter>();
            if (sorter)
            {
                // Pupils entering the sorter trigger are routed to a place through CheckPupil.
                sorter.pupilInTriggerAction += CheckPupil;
            }
        }
        if (enterToSchool)
        {
            enterToSchoolArea = enterToSchool.GetComponent<vWaypointArea>();
        }
    }

    // Use this for initialization
    void Start()
    {
        sqrDistance = Camera.main.farClipPlane * Camera.main.farClipPlane;
        StartCoroutine(StartRound());
        if (schoolRoomsArea)
        {
            // Only this loop's handle is stored here; checkCoroutine is set when StartRound
            // finishes.
            classesPupilsCoroutine = StartCoroutine(CheckPupilsInClasses());
        }
        if (vGameController.instance)
        {
            vGameController.instance.OnReloadGame.AddListener(ReloadGame);
        }
    }

    /// <summary>
    /// A bought resurrection hands a new hero on: the loops, which end at the old hero's death,
    /// start again and wait for the new one.
    /// </summary>
    void ReloadGame()
    {
        // Clearing tpc sends both loops back into their polling phase for the next controller. A
        // loop is restarted only if its handle was ever set.
        tpc = null;
        if (checkCoroutine != null)
        {
            StopCoroutine(checkCoroutine);
            checkCoroutine = StartCoroutine(CheckPupilNumbers());
        }
        if (classesPupilsCoroutine != null)
        {
            StopCoroutine(classesPupilsCoroutine);
            classesPupilsCoroutine = StartCoroutine(CheckPupilsInClasses());
        }
    }

    //Used on game begin
    IEnumerator StartRound()
    {
        if (pupilsPrefabs.Length > 0)
        {
            int spawnedCount = 0;
            // The int Random.Range excludes 5, so the opening group has 2 to 4 pupils.
            int pupilsInGroup = Random.Range(2, 5);
            // Failed instantiations are not counted, so spawning continues until the group size is
            // reached.
            while (spawnedCount < pupilsInGroup)
            {
                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

                Pupil pupil = Instantiate(pupilsPrefabs.RandomItem(), enterToSchool.position.RandomizeXZ(3), enterToSchool.rotation);
                if (pupil)
                {
                    SetPupil(pupil);
                    pupilsList.Add(pupil);
                    spawnedCount++;
                    if (sorterArea != null)
                    {
                        pupil.SetPointForBot(sorterArea);
                    }
                }
            }

            // The main top-up loop starts only after the opening group, and only when prefabs
            // exist.
            checkCoroutine = StartCoroutine(CheckPupilNumbers());
        }
    }

    /// <summary>
    /// Each pupil is added to only one of the three lists, so the first match ends the search.
    /// Every place is still told to drop it.
    /// </summary>
    void RemovePupil(GameObject obj)
    {
        Pupil pupil = obj.GetComponent<Pupil>();
        if (pupilsList.Contains(pupil))
        {
            pupilsList.Remove(pupil);
        }
        else if (pupilsInClassesList.Contains(pupil))
        {
            pupilsInClassesList.Remove(pupil);
        }
        else if (freePupilsList.Contains(pupil))
        {
            freePupilsList.Remove(pupil);
        }
        foreach (ObjectPlace place in places)
        {
            place.RemovePupil(pupil);
        }
    }

    IEnumerator CheckPupilNumbers()
    {
        // Polls every 0.2 s until vGameController has a current controller, then caches its
        // transform for the distance checks.
        while (!tpc)
        {
            yield return yi;
            if (vGameController.instance && vGameController.instance.currentController)
            {
                tpc = vGameController.instance.currentController;
                playerTransform = tpc.transform;
            }
        }

        NearWaypoints nearPointsController = NearWaypoints.Instance;
        List<Transform> nearestPoints = new List<Transform>();

        Dictionary<ObjectPlace, int> freePlacesDictionary = new Dictionary<ObjectPlace, int>();
        int count = 0;
        int waypointsCount = mainSchoolArea != null ? mainSchoolArea.waypoints.Count : 0;

        // Each pass waits 3 s, then tops up, culls and relocates. The loop ends when the player
        // dies.
        while (!tpc.isDead)
        {
            yield return yiCheck;

            //Adding pupils while it is lower than max
            if (pupilsList.Count < maxPupils)
            {
                // Rebuilt on every pass, mapping each place that has room to its free slot count:
                // pupilsMax 5 with 3 pupils gives 2.
                freePlacesDictionary.Clear();
                foreach (ObjectPlace place in places)
                {
                    if (place.pupils.Count < place.pupilsMax)
                    {
                        freePlacesDictionary.Add(place, place.pupilsMax - place.pupils.Count);
                    }
                }
                Pupil pupil = null;
                // Spawns the shortfall one by one, 0.1 to 0.2 s apart: with maxPupils 25 and 22
                // listed, it spawns 3.
                for (int i = pupilsList.Count; i < maxPupils; i++)
                {
                    if (freePlacesDictionary.Count > 0)
                    {
                        // A random place with free slots is picked for each pupil. The pupil
                        // starts on one of its waypoints, or at the entrance if the place has no
                        // vWaypointArea.
                        ObjectPlace place = freePlacesDictionary.Keys.ElementAt(Random.Range(0, freePlacesDictionary.Count));
                        vWaypointArea area = place.GetComponent<vWaypointArea>();
                        Vector3 position = area != null ? area.GetRandomWayPoint().position : enterToSchool.position;
                        pupil = Instantiate(pupilsPrefabs.RandomItem(), position, Quaternion.Euler(0, Random.Range(0f, 360), 0));
                        if (pupil)
                        {
                            SetPupil(pupil);
                            place.AddPupil(pupil);
                            // Counting down and removing the entry at zero keeps a place from
                            // being overfilled within this pass.
                            freePlacesDictionary[place]--;
                            if (freePlacesDictionary[place] <= 0)
                            {
                                freePlacesDictionary.Remove(place);
                            }
                        }
                    }
                    else
                    {
                        // With every place full, the pupil starts at the entrance and walks to the
                        // sorter, which can still route it through CheckPupil.
                        pupil = Instantiate(pupilsPrefabs.RandomItem(), enterToSchool.position.RandomizeXZ(3), enterToSchool.rotation);
                        if (pupil)
                        {
                            SetPupil(pupil);
                            if (sorterArea != null)
                            {
                                pupil.SetPointForBot(sorterArea);
                            }
                        }
                    }

                    if (pupil)
                    {
                        pupilsList.Add(pupil);
                    }

                    yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
                }
            }

            //Creating free pupils
            if (freePupilsList.Count < maxFreePupils && mainSchoolArea != null)
            {
                Pupil pupil = null;
                for (int i = freePupilsList.Count; i < maxFreePupils; i++)
                {
                    pupil = Instantiate(pupilsPrefabs.RandomItem(), mainSchoolArea.GetRandomWayPoint().position.RandomizeXZ(0.5f), Quaternion.Euler(0, Random.Range(0f, 360), 0));
                    if (pupil)
                    {
                        // The instance id is appended so free pupils get distinct names.
                        pupil.name += string.Empty + pupil.GetInstanceID();
                        SetPupil(pupil);
                        pupil.pathArea = mainSchoolArea;
                        freePupilsList.Add(pupil);
                    }

                    yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
                }
            }

            // Destroyed pupils compare equal to null in Unity and are pruned here. count and i
            // step back so the element shifted into slot i is still checked.
            count = pupilsList.Count;
            for (int i = 0; i < count; i++)
            {
                if (pupilsList[i] != null)
                {
                    // Pupils beyond twice the far clip distance are deactivated rather than
                    // destroyed, and they come back when the player returns within range.
                    pupilsList[i].gameObject.SetActive((playerTransform.position - pupilsList[i].transform.position).sqrMagnitude <= sqrToPlayerDistance);
                }
                else
                {
                    pupilsList.RemoveAt(i);
                    count--;
                    i--;
                }
            }

            if (nearPointsController)
            {
                // Passes both squared distances and refills nearestPoints by reference. If the
                // instance was missing, it is looked up again for the next pass and nearestPoints
                // keeps its earlier contents.
                nearPointsController.GetNearPoints(playerTransform, cameraSqrDistance, sqrToPlayerDistance, ref nearestPoints);
            }
            else
            {
                nearPointsController = NearWaypoints.Instance;
            }

            count = freePupilsList.Count;
            for (int i = 0; i < count; i++)
            {
                if (freePupilsList[i] != null)
                {
                    Vector3 direction = freePupilsList[i].transform.position - playerTransform.position;
                    // A free pupil past the player range is moved to a random near waypoint, or to
                    // a RandomizeXZ position around the player with the far clip distance plus one
                    // when there are none.
                    if (direction.sqrMagnitude >= sqrToPlayerDistance)
                    {
                        Vector3 newPosition = nearestPoints.Count > 0 ? nearestPoints.RandomItem().position : playerTransform.position.RandomizeXZ(Camera.main.farClipPlane + 1f);
                        // Only x and z are replaced, so the pupil keeps its own height.
                        freePupilsList[i].transform.position = new Vector3(newPosition.x, freePupilsList[i].transform.position.y, newPosition.z);
                    }
                }
                else
                {
                    freePupilsList.RemoveAt(i);
                    count--;
                    i--;
                }
            }
        }
    }

    void SetPupil(Pupil pupilCtrl)
    {
        // The number of boss kills picks the stat tier, clamped to the last index of pupilsStats.
        if (statsLoader != null && questController && statsLoader.pupilsStats.Count > 0)
        {
            // With 3 stat entries, 0 to 2 boss kills use that index and 7 kills use index 2.
            int index = questController.BossKills < statsLoader.pupilsStats.Count ? questController.BossKills : statsLoader.pupilsStats.Count - 1;
            MobCloudData newStats = statsLoader.pupilsStats[index];

            BotStatManager statsController = pupilCtrl.GetComponent<BotStatManager>();
            if (statsController != null)
            {
                // Health and damage come from the tier, while the second array is a fixed 20, 30,
                // 40 for every tier.
                statsController.SetStats(newStats.health, new float[] { newStats.damage }, new float[] { 20, 30, 40 });
            }
        }
        if (DamageController.Instance)
        {
            DamageController.Instance.AddBot(pupilCtrl);
        }
        // This subscription is what lets RemovePupil clear dead pupils from the lists and places.
        pupilCtrl.onDead.AddListener(RemovePupil);
    }

    IEnumerator CheckPupilsInClasses()
    {
        // Delays classroom spawning by three seconds after Start.
        yield return yiCheck;

        // Waits until the player controller exists, as CheckPupilNumbers does.
        while (!tpc)
        {
            // This checks before yielding, so the loop goes on at once when a controller already
            // exists.
            if (vGameController.instance && vGameController.instance.currentController)
            {
                tpc = vGameController.instance.currentController;
                playerTransform = tpc.transform;
            }
            else
            {
                yield return yi;
            }
        }

        int count = 0;
        if (tpc)
        {
            while (!tpc.isDead)
            {
                yield return yiCheck;

                count = pupilsInClassesList.Count;
                // Refills the classroom list up to maxPupilsInClasses within a single frame. count
                // rises only when a spawn succeeds.
                while (count < maxPupilsInClasses)
                {
                    Pupil pupil = Instantiate(pupilsPrefabs.RandomItem(), schoolRoomsArea.waypoints.RandomItem().transform.position, Quaternion.Euler(0, Random.Range(0f, 360), 0));
                    if (pupil)
                    {
                        SetPupil(pupil);
                        // Classroom pupils get an ArmChairChecker, walk the rooms area and start
                        // Idle.
                        pupil.gameObject.AddComponent<ArmChairChecker>();
                        pupil.pathArea = schoolRoomsArea;
                        pupil.currentState = v_AIMotor.AIStates.Idle;
                        pupilsInClassesList.Add(pupil);
                        count++;
                    }
                }

                count = pupilsInClassesList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (pupilsInClassesList[i] != null)
                    {
                        // Out-of-range classroom pupils stay active with only their Pupil
                        // component disabled, unlike the full deactivation of place pupils.
                        pupilsInClassesList[i].enabled = (playerTransform.position - pupilsInClassesList[i].transform.position).sqrMagnitude <= sqrToPlayerDistance;
                    }
                    else
                    {
                        pupilsInClassesList.RemoveAt(i);
                        count--;
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A place already listed is not added twice.
    /// </summary>
    public void AddPlace(ObjectPlace place)
    {
        if (!places.Contains(place))
            places.Add(place);
    }

    void CheckPupil(Pupil pupil)
    {
        // Only pupils with no assignment yet are placed.
        if (pupil.pupilState == PupilState.None && places.Count > 0)
        {
            int rndIndex = 0;
            int tries = 0;
            // Tries five random places, then scans forward from the last pick and wraps to zero.
            // With 3 places and a last pick of 2, the scan tries 0, 1, 2, 0, 1. If no place has
            // room within ten tries, the pupil stays unassigned.
            while (tries < 10)
            {
                if (tries < 5)
                {
                    rndIndex = Random.Range(0, places.Count);
                }
                else
                {
                    rndIndex = rndIndex >= places.Count - 1 ? 0 : rndIndex + 1;
                }

                tries += 1;

                if (places[rndIndex].pupils.Count < places[rndIndex].pupilsMax)
                {
                    places[rndIndex].AddPupil(pupil);
                    break;
                }
            }
        }
    }
}
