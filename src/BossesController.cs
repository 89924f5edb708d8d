/*
 * Spawns one boss at a time at waypoint 0 of bossWaypointArea, with up to maxBotsNumber helper
 * bots on the other waypoints. It also keeps the minimap, quest text, kill counters and per-tier
 * stats in step with that boss. Once the hero exists, StartWorking runs CheckBosses every
 * timerForBoss seconds. While no boss lives, each tick counts down and rolls for a new one; while
 * a boss lives, it prunes dead helpers and hides those beyond the camera's far clip distance. The
 * loop ends when the hero's health reaches zero, and OnReloadGame starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector;
using Invector.CharacterController;
using UnityEngine.Events;

public class BossesController : MonoBehaviour
{
    #region INTERFACE PARAMETERS
    public GameIntreface gameInterface;
    public QuestController questController;
    public BotsStatsLoader statsLoader;

    #endregion INTERFACE PARAMETERS

    #region BOSSES PARAMETERS
    [Header("Bosses:")]
    public GameObject[] bossesPrefabs;
    [Header("Bots:")]
    public vCharacter[] botsPrefabs;

    [Header("Helpers numbers:")]
    [Range(1, 5)] public int maxBotsNumber = 4;
    /// <summary>
    /// Seconds between loop ticks and the amount the boss timer drops each tick; yiBosses reads it
    /// only once, when the instance is created.
    /// </summary>
    public static float timerForBoss=2f;
    /// <summary>
    /// Squared far clip distance of the main camera. The boss point must be farther than this from
    /// the hero for a spawn, and helpers farther than this are hidden while the boss lives.
    /// </summary>
    private float sqrMinBotDistance;
    #endregion BOSSES PARAMETERS

    #region BOSS PARAMETERS
    /// <summary>
    /// The current boss; null or dead means the loop is counting down toward the next one.
    /// </summary>
    private v_AIController bossController;
    private BossNameUI bossNameUI;
    #endregion BOSS PARAMETERS

    #region BOTS PARAMETERS
    /// <summary>
    /// Helpers from the current and earlier bosses; dead or destroyed entries are pruned before
    /// each new spawn.
    /// </summary>
    private List<v_AIController> botsList = new List<v_AIController>();
    #endregion BOTS PARAMETERS

    #region PLAYER PARAMETERS
    private int layerEnemy;
    private Transform playerTransform;
    private vThirdPersonController playerController;
    #endregion PLAYER PARAMETERS

    #region BOSS POINT PARAMETERS
    [Header("Bosses points:")]
    public vWaypointArea bossWaypointArea;
    /// <summary>
    /// Waypoint 0 of the area, cached in Awake and used as the boss spawn point.
    /// </summary>
    private Transform bossPointTransfrom;
    #endregion BOSS POINT PARAMETERS
    #region COROUTINE
    private Coroutine bossCoroutine;
    private float sqrMaxBotDistance = 50f;

    #endregion COROUTINE

    #region WATCHES
    private float sqrPlayerDistance = 6400f;
    private WaitForSeconds yiBosses = new WaitForSeconds(timerForBoss);
    private WaitForSeconds yiPause = new WaitForSeconds(0.5f);
    /// <summary>
    /// When assigned, each spawned boss's onDead also calls its AddBossKill.
    /// </summary>
    public KillsCounter killsCounter;

    #endregion WATCHES

    #region MONO BEHAVIOUR
    private void Awake()
    {
        layerEnemy = LayerMask.NameToLayer("Enemy");
        // Reads Camera.main, so a main camera must exist when this object wakes.
        sqrMinBotDistance = Camera.main.farClipPlane * Camera.main.farClipPlane;
        sqrPlayerDistance = sqrMinBotDistance * 4;

        if (bossWaypointArea && bossWaypointArea.waypoints.Count > 0) bossPointTransfrom = bossWaypointArea.waypoints[0].transform;

        StartCoroutine(StartProcess());
    }

    /// <summary>
    /// Polls once a second until the game controller has a hero, then starts the boss loop.
    /// </summary>
    IEnumerator StartProcess()
    {
        while (vGameController.instance.currentController == null)
        {
            yield return new WaitForSeconds(1f);
        }

        if (statsLoader == null) statsLoader = BotsStatsLoader.Instance;

        StartWorking();
        // A bought resurrection hands a new hero on; the bosses' loop starts again around it.
        vGameController.instance.OnReloadGame.AddListener(StartWorking);
    }
    #endregion MONO BEHAVIOUR

    #region PUBLIC METHODS
    /// <summary>
    /// Takes the current hero and restarts CheckBosses, stopping any earlier run so only one loop
    /// is live. Nothing starts without boss prefabs and a non-empty waypoint area.
    /// </summary>
    public void StartWorking()
    {
        playerController = vGameController.instance.currentController;
        if (playerController != null)
        {
            playerTransform = playerController.transform;

            if (bossesPrefabs.Length > 0 && bossWaypointArea && bossWaypointArea.waypoints.Count > 0)
            {
                if (bossCoroutine != null) StopCoroutine(bossCoroutine);
                bossCoroutine = StartCoroutine(CheckBosses());
            }
        }
    }
    #endregion PUBLIC METHODS

    #region MISCELLANIOUS METHODS
    /// <summary>
    /// bossIsDeath starts true and bossTimer at 0, so the first tick drops the timer to -2 and
    /// rolls against a threshold of 0, which always passes. The first boss therefore appears as
    /// soon as the hero is far enough from the boss point.
    /// </summary>
    private IEnumerator CheckBosses()
    {
        bool bossIsDeath = true;
        float bossTimer = 0f;
        float bossAppearChance = 0;
        
        // Runs at least once per start and repeats each timerForBoss seconds until the hero's
        // currentHealth is 0 or less.
        do
        {
            if (bossController == null || bossController.isDead)
            {
                // First tick after the boss died: clear the boss quest text and arm a 10-second
                // wait with a threshold of 80.
                if (!bossIsDeath)
                {
                    bossIsDeath = true;
                    bossTimer = 10f;
                    bossAppearChance = 80;
                    if (questController)
                    {
                        questController.QuestInterface.SetTaskBossText(false, string.Empty);
                    }
                }
                else
                {
                    // With timerForBoss at 2 and a 10-second wait, the timer reads 8, 6, 4, 2, 0,
                    // so the roll comes on the fifth tick.
                    bossTimer -= timerForBoss;
                    if (bossTimer <= 0f)
                    {
                        bool bossSpawned = false;
                        // The roll passes when it lands at or above the threshold, so 80 gives
                        // about a 20% chance. Each miss lowers the threshold by 20, so the odds
                        // after a death grow 20%, 40%, 60%, 80%, then certain.
                        if (UnityEngine.Random.Range(0f, 100f) >= bossAppearChance)
                        {
                            Vector3 distance = bossPointTransfrom.position - playerTransform.position;
                            // A hero within far clip range of the boss point blocks the spawn;
                            // that counts as a miss and lowers the threshold as well.
                            if (distance.sqrMagnitude > sqrMinBotDistance)
                            {
                                if (bossPointTransfrom != null)
                                {
                                    var bossObject = Instantiate(bossesPrefabs.RandomItem(), bossPointTransfrom.position, bossPointTransfrom.rotation);
                                    var bossTransform = bossObject.transform;
                                    if (bossTransform != null)
                                    {
                                        if (MinimapController.Instance)
                                        {
                                            MinimapController.Instance.SetBossTransform(bossTransform);
                                        }
                                        bossController = bossTransform.GetComponent<v_AIController>();
                                        // Clearing this flag is what later lets the boss's death
                                        // be noticed as a new event.
                                        bossIsDeath = false;
                                        // Searched among inactive children too; a missing name UI
                                        // leaves the boss quest text cleared.
                                        bossNameUI = bossTransform.GetComponentInChildren<BossNameUI>(true);
                                        // Each spawned boss starts in the Idle state.
                                        bossController.currentState = v_AIMotor.AIStates.Idle;
                                        if (killsCounter && bossController)
                                        {
                                            bossController.onDead.AddListener(killsCounter.AddBossKill);
                                        }

                                        if (questController)
                                        {

                                            if (bossNameUI)
                                            {
                                                questController.SetTaskBossText(true, bossNameUI.BossNameText.text);
                                            }
                                            else
                                            {
                                                questController.SetTaskBossText(false, string.Empty);
                                            }
                                        }

                                        if (questController)
                                        {
                                            if (bossController)
                                            {
                                                bossController.onDead.AddListener(questController.AddBossKill);
                                            }

                                            if(statsLoader != null && statsLoader.bossesStats.Count > 0)
                                            {
                                                // Boss kills choose the boss stats row, clamped to
                                                // the last row; for example, 5 kills with 3 rows
                                                // uses row 2. The row's three damage values go to
                                                // SetStats together with the fixed values 20, 30 and
                                                // 40.
                                                var bossModuleNumber = questController.BossKills < statsLoader.bossesStats.Count ?
                                                    questController.BossKills : statsLoader.bossesStats.Count - 1;

                                                var stat = statsLoader.bossesStats[bossModuleNumber];
                                                var statManager = bossTransform.GetComponent<BotStatManager>();
                                                if(statManager != null)
                                                {
                                                    statManager.SetStats(stat.health,
                                                       new float[3] { stat.damage1, stat.damage2, stat.damage3 },
                                                       new float[3] { 20f, 30f, 40f}
                                                       );
                                                }                                                
                                            }
                                        }

                                        // Living helpers left from earlier bosses count toward
                                        // maxBotsNumber, so only the shortfall is spawned.
                                        int aliveMobs = botsList.Count;
                                        for (int i = aliveMobs-1; i >= 0; --i)
                                        {
                                            if (botsList[i] == null || botsList[i].isDead)
                                            {
                                                botsList.RemoveAt(i);
                                                --aliveMobs;
                                            }
                                        }

                                        // Waypoint 0 is the boss point, so helpers start at 1;
                                        // after the list runs out a random index from 1 upward is
                                        // used, and an area with the boss point alone gets none.
                                        var wpNumber = 1; // 0 - boss
                                        // Example: with 3 waypoints and 4 missing helpers, indexes
                                        // 1 and 2 are used in order, then two random picks from 1
                                        // to 2.
                                        for (int i = aliveMobs; i < maxBotsNumber && bossWaypointArea.waypoints.Count > 1; i++)
                                        {
                                            if (wpNumber >= bossWaypointArea.waypoints.Count)
                                            {
                                                wpNumber = UnityEngine.Random.Range(1, bossWaypointArea.waypoints.Count);
                                            }

                                            // Each helper starts at a position RandomizeXZ(1f)
                                            // derives from its waypoint and is turned to face the
                                            // boss after registration.
                                            v_AIController bot = Instantiate(
                                                botsPrefabs.RandomItem(),
                                                bossWaypointArea.waypoints[wpNumber].position.RandomizeXZ(1f),
                                                Quaternion.identity).GetComponent<v_AIController>();

                                            if (statsLoader != null && questController && statsLoader.mobsStats.Count > 0)
                                            {
                                                // Boss kills choose the mobs row, held at its last
                                                // row.
                                                var bossModuleNumber = questController.BossKills < statsLoader.mobsStats.Count ?
                                                    questController.BossKills : statsLoader.mobsStats.Count - 1;
                                                var stat = statsLoader.mobsStats[bossModuleNumber];
                                                var statManager = bot.GetComponent<BotStatManager>();
                                                if (statManager != null)
                                                {
                                                    statManager.SetStats(stat.health,
                                                       new float[1] {stat.damage},
                                                       new float[1] {20f}
                                                       );
                                                }
                                            }

                                            // Registered with DamageController only when an
                                            // instance exists.
                                            if (DamageController.Instance)
                                            {
                                                DamageController.Instance.AddBot(bot);
                                            }

                                            botsList.Add(bot);
                                            bot.transform.LookAt(bossObject.transform);
                                            wpNumber++;
                                        }
                                    }
                                }
                                // Marks the attempt as a success once the distance test passed, so
                                // the timer and threshold are not re-armed.
                                bossSpawned = true;
                            }
                        }
                        // A miss re-arms the 10-second wait. The threshold keeps falling below
                        // zero, and from 0 downward every roll passes.
                        if (!bossSpawned)
                        {
                            bossTimer = 10f;
                            bossAppearChance -= 20;
                        }
                    }
                }
            }
            else if (!playerController.isDead)
            {
                // While the boss and hero both live, dead helpers are dropped and the rest are
                // active only within the far clip distance.
                for (int i = botsList.Count - 1; i >= 0; i--)
                {
                    var bot = botsList[i];
                    if (bot.isDead)
                    {
                        botsList.RemoveAt(i);
                    }
                    else
                    {
                        bot.gameObject.SetActive((playerTransform.position - bot.transform.position).sqrMagnitude <= sqrMinBotDistance);
                    }                    
                }
            }
            yield return yiBosses;
        } while (playerController.currentHealth > 0);
    }
    #endregion MISCELLANIOUS METHODS
}
