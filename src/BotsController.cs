/*
 * Keeps up to maxBotsNumber roaming mobs around the hero. Once the hero exists, StartWorking
 * applies spawn limits from BotsStatsLoader, indexes prefabs by BeastName and runs CheckBots every
 * second. Each tick prunes dead bots, asks NearWaypoints for points in a ring between the minimum
 * and maximum distance, and moves strayed bots onto those points. It then spawns new bots on
 * unused points, with stats chosen by boss kills, and shows only bots within twice the camera's
 * far clip distance. StopWorking ends the loop and destroys the tracked bots.
 */
using System.Collections;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using UnityEngine;

public class BotsController : MonoBehaviour
{
    #region INTERFACE PARAMETERS
    public QuestController questController;
    public BotsStatsLoader statsLoader;
    #endregion INTERFACE PARAMETERS

    #region ENEMIES SPAWN PARAMETERS
    [Header("Bots:")]
    public vCharacter[] botsPrefabs;
    private List<vWaypoint> waypoints;

    [Header("Bots numbers:")]
    [Range(1, 20)] public int maxBotsNumber;

    #endregion ENEMIES SPAWN PARAMETERS

    #region ENEMY DETECTION PARAMETERS
    private float sqrMinBotDistance;

    [Header("Waypoint area:")]
    public vWaypointArea waypointArea;
    private int layerEnemy;
    [HideInInspector] public Transform playerTransform;
    private vThirdPersonController playerController;
    #endregion ENEMY DETECTION PARAMETERS

    #region ENEMIES PARAMETERS
    private Coroutine botsCoroutine;
    private List<v_AIController> botsList = new List<v_AIController>();
    private Dictionary<string, vCharacter> botsByNameDictionary = new Dictionary<string, vCharacter>();

    [Header("Distance parameters:")]
    [Range(15f, 75f)] public float minBotDistance = 15f;
    [Range(20f, 200f)] public float maxBotDistance = 20f;
    /// <summary>
    /// Squared outer ring radius: maxBotDistance squared when it exceeds minBotDistance, otherwise
    /// four times the inner square. For example, a minimum of 15 gives 900, a 30-unit radius.
    /// </summary>
    private float sqrMaxBotDistance = 50f;
    private Vector3[] shiftVectors = new Vector3[]
    {
        new Vector3(.75f, 0.1f, 0f),
        new Vector3(-.75f, 0.1f, 0f),
        new Vector3(0f, 0.1f, .75f),
        new Vector3(0f, .1f, -.75f),
    };

    private Vector3 deltaVector = new Vector3(0f, .1f, 0f);
    #endregion ENEMIES PARAMETERS

    #region WATCHES
    private WaitForSeconds yi = new WaitForSeconds(1f);
    private WaitForSeconds yiPause = new WaitForSeconds(.5f);
    /// <summary>
    /// Squared visibility radius, set in Awake to twice the far clip distance squared; bots beyond
    /// it are deactivated.
    /// </summary>
    private float sqrPlayerDistance = 6400f;
    #endregion WATCHES

    #region MONO BEHAVIOUR METHODS
    private void Awake()
    {
        layerEnemy = LayerMask.NameToLayer("Enemy");
        sqrMinBotDistance = minBotDistance * minBotDistance;
        if (maxBotDistance > minBotDistance)
        {
            sqrMaxBotDistance = maxBotDistance * maxBotDistance;
        }
        else
        {
            sqrMaxBotDistance = sqrMinBotDistance * 4f;
        }
        sqrPlayerDistance = Camera.main.farClipPlane*Camera.main.farClipPlane * 4f;

        StartCoroutine(StartProcess());
    }

    IEnumerator StartProcess()
    {
        while (vGameController.instance.currentController == null)
        {
            yield return new WaitForSeconds(1f);
        }

        if (statsLoader == null) statsLoader = BotsStatsLoader.Instance; 

        StartWorking();
        // A bought resurrection hands a new hero on; the mobs' loop starts again around it.
        vGameController.instance.OnReloadGame.AddListener(StartWorking);
    }
    #endregion MONO BEHAVIOUR METHODS

    #region PUBLIC METHODS
    /// <summary>
    /// Positive spawnStats values override the inspector. A minimum distance also resets the outer
    /// ring to twice it (20 gives squares 400 and 1600), and max_numbers replaces maxBotsNumber.
    /// Without a waypoint area or prefabs no loop starts, and a repeat call stops the old loop
    /// first.
    /// </summary>
    public void StartWorking()
    {
        playerController = vGameController.instance.currentController;
        if (playerController != null)
        {
            if (BotsStatsLoader.Instance)
            {
                if (BotsStatsLoader.Instance.spawnStats.min_distance > 0)
                {
                    minBotDistance = BotsStatsLoader.Instance.spawnStats.min_distance;
                    sqrMinBotDistance = minBotDistance * minBotDistance;
                    sqrMaxBotDistance = sqrMinBotDistance * 4f;
                }
                if (BotsStatsLoader.Instance.spawnStats.max_numbers > 0)
                {
                    maxBotsNumber = BotsStatsLoader.Instance.spawnStats.max_numbers;
                }
            }



            playerTransform = playerController.transform;
            if (waypointArea != null)
            {
                waypoints = waypointArea.waypoints;

                if (botsPrefabs.Length > 0)
                {
                    for (int i = 0; i < botsPrefabs.Length; i++)
                    {
                        var beastNameSettings = botsPrefabs[i].GetComponent<BeastName>();
                        if (beastNameSettings)
                        {
                            // Set by name, so a second StartWorking (a new hero) registers them again.
                            botsByNameDictionary[beastNameSettings.Name] = botsPrefabs[i];
                        }
                    }
                    if (botsCoroutine != null) StopCoroutine(botsCoroutine);
                    botsCoroutine = StartCoroutine(CheckBots());
                }
            }
        }
    }

    /// <summary>
    /// Stops the loop, then destroys every bot still in the list and empties it; a later
    /// StartWorking resumes spawning from zero.
    /// </summary>
    public void StopWorking()
    {
        if (botsCoroutine != null)
        {
            StopCoroutine(botsCoroutine);
            botsCoroutine = null;
        }
        var countInLIst = botsList.Count;
        if (countInLIst > 0)
        {
            for (int i = 0; i < countInLIst; i++)
            {
                Destroy(botsList[i].gameObject);
            }
            botsList.Clear();
        }
    }
    #endregion PUBLIC METHODS   

    #region MISCELLANIOUS
    private IEnumerator CheckBots()
    {
        // Reused across ticks; GetNearPoints fills it by ref.
        List<Transform> nearestPoints = new List<Transform>();
        Vector3 lastPos = Vector3.zero;
        int count = 0, aliveMobs = 0, waypointsCount = waypoints.Count;
        v_AIController botController = null;
        NearWaypoints nearWaypointsController = NearWaypoints.Instance;
        do
        {
            // Walks forward and steps i back after each removal so the shifted element is not
            // skipped; aliveMobs ends as the live count.
            count = aliveMobs = botsList.Count;
            for (int i = 0; i < count; i++)
            {
                if (botsList[i] == null || botsList[i].isDead)
                {
                    botsList.RemoveAt(i);
                    --count;
                    --i;
                    --aliveMobs;
                }
            }

            if (nearWaypointsController)
            {
                nearWaypointsController.GetNearPoints(playerTransform, sqrMinBotDistance, sqrMaxBotDistance, ref nearestPoints);
            }
            else nearWaypointsController = NearWaypoints.Instance;

            for (int i = 0; i < aliveMobs; i++)
            {
                Vector3 distance = playerTransform.position - botsList[i].transform.position;
                // Bots beyond the outer ring are moved onto a random near point rather than
                // destroyed.
                if (distance.sqrMagnitude > sqrMaxBotDistance)
                {
                    if(nearestPoints.Count > 0) botsList[i].transform.position = nearestPoints.RandomItem().position;
                }
            }

            if (aliveMobs < maxBotsNumber)
            {
                // Each spawn takes its point out of nearestPoints, so one tick never puts two bots
                // on the same point and spawning stops when points run out. For example, 2 live
                // bots of 6 allowed with 3 points spawns 3.
                for (int i = aliveMobs; i < maxBotsNumber && nearestPoints.Count > 0; i++)
                {
                    var pointTransform = nearestPoints.RandomItem();
                    if (botsPrefabs.Length > 0)
                    {
                        nearestPoints.Remove(pointTransform);
                        botController = Instantiate(
                            botsPrefabs.RandomItem(),
                            pointTransform.position,
                            Quaternion.Euler(0f, Random.Range(0f, 360f), 0f)
                            ).GetComponent<v_AIController>();

                        if (waypointArea != null)
                        {
                            // The new bot patrols this area's waypoints in random order.
                            botController.pathArea = waypointArea;
                            botController.randomWaypoints = true;
                        }

                        if (statsLoader != null && questController && statsLoader.mobsStats.Count > 0)
                        {
                            // Boss kills index mobsStats, clamped to the last row, as for boss
                            // helpers.
                            var bossModuleNumber = questController.BossKills < statsLoader.mobsStats.Count ?
                                questController.BossKills : statsLoader.mobsStats.Count - 1;
                            var stat = statsLoader.mobsStats[bossModuleNumber];
                            var statManager = botController.GetComponent<BotStatManager>();
                            if (statManager != null)
                            {
                                statManager.SetStats(stat.health,
                                   new float[1] { stat.damage },
                                   new float[1] { 20f }
                                   );
                            }
                        }

                        if (DamageController.Instance)
                        {
                            DamageController.Instance.AddBot(botController);
                        }
                        botsList.Add(botController);
                    }
                }
            }

            // Bots are toggled by distance each tick, so a hidden bot returns once the hero comes
            // near again.
            for (int i = 0; i < botsList.Count; i++)
            {
                if (botsList[i] != null && !botsList[i].isDead) botsList[i].gameObject.SetActive((playerTransform.position - botsList[i].transform.position).sqrMagnitude <= sqrPlayerDistance);
            }
            yield return yi;
        } while (playerController.currentHealth > 0);
    }
    #endregion MISCELLANIOUS METHODS
}
