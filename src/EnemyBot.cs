/*
 * Drives a melee enemy from a coroutine that ticks once per second. It finds the player through
 * the third-person controller or the game controller, then attacks, chases or patrols pathArea
 * waypoints depending on squared distance. While it attacks, a second coroutine turns the bot
 * toward the player each frame, and the weapons deal damage only during a two-second wait. Hits
 * arrive through the vIMeleeFighter interface in OnReceiveAttack, which lowers health, raises
 * onReceiveDamage and onDead, and stops both coroutines on death. When the player dies,
 * PlayerDeath clears the target through listeners this class adds, so the next tick returns to
 * patrol.
 */
using Invector;
using Invector.CharacterController;
using Invector.EventSystems;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Assertions;

public class EnemyBot : MonoBehaviour, vIMeleeFighter
{
    [HideInInspector]
    public NavMeshAgent agent;

    private Animator animator;

    private Rigidbody body;

    /// <summary>
    /// -1 means no attack clip has been chosen yet. During an attack it holds 0 or 1, which is
    /// passed to the animator. It goes back to -1 whenever the bot chases, loses the player or the
    /// player dies.
    /// </summary>
    private int attackRange = -1;

    /// <summary>
    /// Squared attack reach. It stays 1 (one unit) unless the melee manager has a right weapon, in
    /// which case Awake squares that weapon's distanceToAttack.
    /// </summary>
    private float attackDistSqr = 1;

    [Header("Player check distance: ")]
    [Range(10, 100)]
    public float playerDistance = 50;

    /// <summary>
    /// Recomputed from playerDistance in Awake, so inspector edits take effect; the initializer
    /// only matches the default of 50.
    /// </summary>
    private float playerDistanceSqr = 50 * 50;

    [Header("Player lost distance: ")]
    [Range(10, 100)]
    public float playerLostDistance = 50;

    /// <summary>
    /// Recomputed from playerLostDistance in Awake, like playerDistanceSqr.
    /// </summary>
    private float playerLostDistanceSqr = 50 * 50;

    [Header("Rotate speed: ")]
    [Range(0.1f, 20)]
    public float rotateSpeed = 10;

    private float move;

    private float timer = 0;

    public float maxHealth = 50;

    /// <summary>
    /// Overwritten with maxHealth in Awake; the behaviour loop repeats only while this stays above
    /// zero.
    /// </summary>
    public float currentHealth = 10;

    private vMeleeManager meleeManager;

    private Transform playerTransform;

    private Transform selfTransform;

    public vWaypointArea pathArea;

    public bool randomWaypoints = false;

    /// <summary>
    /// Patrol runs only while this is false and attackRange is -1, so a bot that is chasing or
    /// attacking does not also head for waypoints.
    /// </summary>
    private bool isPlayerTarget = false;

    public bool isDead = false;

    /// <summary>
    /// Set once the OnReloadGame listener is added, so the loop adds that listener only once, as
    /// soon as the game controller exists.
    /// </summary>
    private bool isSignToReload = false;

    /// <summary>
    /// Squared arrival radius for patrol waypoints; Awake raises it to at least 1.
    /// </summary>
    private float sqrDistanceToWaypoint = 1;

    /// <summary>
    /// Non-null while RotateToPlayer runs. It is checked before starting, so only one rotation
    /// coroutine runs at a time, and it is nulled whenever the coroutine is stopped.
    /// </summary>
    private Coroutine rotateCoroutine;

    private Coroutine botCoroutine;

    private Vector3 nextTargetPos;

    private vWaypoint waypoint;

    public GameObject MapMark;

    /// <summary>
    /// Cached waits reused by the loop: one second between ticks here, and two seconds per attack
    /// below.
    /// </summary>
    private YieldInstruction yi = new WaitForSeconds(1);

    private YieldInstruction yiAttack = new WaitForSeconds(2);

    private v_SpriteHealth spriteHealth;

    /// <summary>
    /// Raised with this GameObject when health first drops to zero or below; MapMarkDestroyer
    /// subscribes to it.
    /// </summary>
    public Action<GameObject> onDead;

    /// <summary>
    /// Raised for every non-null hit taken while alive, after health and the health sprite have
    /// been updated.
    /// </summary>
    public Action<vDamage> onReceiveDamage;

    public vMeleeWeapon RightWeapon;

    public vMeleeWeapon LeftWeapon;


    void Awake()
    {
        // Player distance check.
        playerDistanceSqr = playerDistance * playerDistance;

        // Player lost check distance.
        playerLostDistanceSqr = playerLostDistance * playerLostDistance;

        currentHealth = maxHealth;
        // Sets the health values again and passes them to a child health sprite if one exists.
        SetStartHealthParameters(maxHealth);

        agent = GetComponent<NavMeshAgent>();
        body = GetComponent<Rigidbody>();

        // Little distance check.
        if (agent)
        {
            // Nav Mesh Agent radius squared buffed on 10% for better distance check.
            sqrDistanceToWaypoint = agent.radius * agent.radius * 1.1f;
            // Example: a radius of 0.5 gives 0.5 * 0.5 * 1.1 = 0.275, which is raised to 1. Any
            // agent with a radius below about 0.95 therefore counts as arrived within one unit.
            if (sqrDistanceToWaypoint < 1)
            {
                sqrDistanceToWaypoint = 1;
            }
        }

        animator = GetComponent<Animator>();

        // Self transform.
        selfTransform = transform;

        meleeManager = GetComponent<vMeleeManager>();

        // The behaviour loop is started only when both a melee manager and an animator exist;
        // without either, CheckDistance never runs.
        if (meleeManager && animator)
        {
            // Set attacker object to current transform.
            meleeManager.fighter = this;

            if (meleeManager.rightWeapon)
            {
                // Get Distance to attack after body reset.
                attackDistSqr = meleeManager.rightWeapon.distanceToAttack * meleeManager.rightWeapon.distanceToAttack;
            }

            // Kept so that OnReceiveAttack can stop the loop on death.
            botCoroutine = StartCoroutine(CheckDistance());
        }
    }


    // HP init function.
    public void SetStartHealthParameters(float maxHP)
    {
        // Fill data.
        currentHealth = maxHealth = maxHP;

        // Both current and max health are set to maxHP, so calling this also restores full health.
        // The health sprite is looked up again on every call.
        spriteHealth = GetComponentInChildren<v_SpriteHealth>();
        if (spriteHealth)
        {
            spriteHealth.SetParameters(maxHealth, currentHealth);
        }
    }

    /// <summary>
    /// Subscribed to the game controller's OnReloadGame by the loop. It re-targets the current
    /// controller and adds PlayerDeath to that controller's onDead.
    /// </summary>
    private void ReloadGame()
    {
        if (vGameController.instance && vGameController.instance.currentController)
        {
            playerTransform = vGameController.instance.currentController.transform;
            vGameController.instance.currentController.onDead.AddListener(PlayerDeath);
        }

    }

    // Main mind replacement.
    private IEnumerator CheckDistance()
    {
        // The agent starts disabled; later ticks enable it when the bot chases or patrols toward a
        // waypoint.
        if (agent)
        {
            // First off.
            agent.enabled = false;
        }

        // First init waypoint.
        if (pathArea)
        {
            // Seeds patrol with a waypoint. Without pathArea, waypoint stays null and the patrol
            // branch below keeps the agent disabled.
            waypoint = pathArea.GetRandomWayPoint();
        }

        do
        {
            // Retried on every tick until a game controller instance exists, then added once.
            if (!isSignToReload)
            {
                if (vGameController.instance)
                {
                    vGameController.instance.OnReloadGame.AddListener(ReloadGame);
                    isSignToReload = true;
                }
            }
            
            // Nothing below runs without a NavMeshAgent; the loop then only waits and checks
            // health.
            if (agent)
            {
                // If player didn't come in or player lost.
                if (playerTransform == null)
                {
                    // A living player is looked up every tick until found; the death listener is
                    // added together with the transform so it is added once per lookup.
                    if (vThirdPersonController.instance && !vThirdPersonController.instance.isDead)
                    {
                        playerTransform = vThirdPersonController.instance.transform;
                        vThirdPersonController.instance.onDead.AddListener(PlayerDeath);
                    }
                    else if (vGameController.instance && vGameController.instance.currentController && !vGameController.instance.currentController.isDead)
                    {
                        playerTransform = vGameController.instance.currentController.transform;
                        vGameController.instance.currentController.onDead.AddListener(PlayerDeath);
                    }
                }
                
                // There's Player check.
                if (playerTransform)
                {
                    // Current distance.
                    var deltaPos = playerTransform.position - selfTransform.position;
                    // Example with default settings and no right weapon: attackDistSqr is 1 and
                    // playerDistanceSqr is 2500. At 0.8 units (0.64) the bot attacks, at 30 units
                    // (900) it chases, and at 60 units (3600) it drops the target. If
                    // playerLostDistance is set larger than playerDistance, distances between the
                    // two match no branch, so the bot keeps its current state.
                    var playerDistSqr = deltaPos.sqrMagnitude;

                    // If bot gonna be in attack range.
                    if (playerDistSqr < attackDistSqr)
                    {
                        // First stop.
                        agent.enabled = false;

                        animator.SetFloat("move", 0);

                        // Attack.
                        animator.SetBool("attack", true);

                        if (body)
                        {
                            // Stop Rigidbody.
                            body.isKinematic = true;
                        }

                        // The clip is picked once per engagement. Later in-range ticks keep the
                        // same 0 or 1 until attackRange is reset to -1.
                        if (attackRange == -1)
                        {
                            // Defines animation clip at start attack.
                            attackRange = UnityEngine.Random.Range(0, 2);
                            animator.SetFloat("attackRange", attackRange);
                        }

                        // Started once and left running across ticks. It is stopped only when the
                        // bot chases again, the player dies or this bot dies.
                        if (rotateCoroutine == null)
                        {
                            rotateCoroutine = StartCoroutine(RotateToPlayer());
                        }

                        // Weapons deal damage only while this coroutine waits two seconds, and the
                        // attack bool is cleared afterwards. Each in-range tick is therefore one
                        // two-second swing followed by the one-second tick wait.
                        SetWeapons(true);

                        yield return yiAttack;

                        SetWeapons(false);

                        animator.SetBool("attack", false);
                    }

                    // If coming in.
                    else if (playerDistSqr <= playerDistanceSqr)
                    {
                        if (!agent.isActiveAndEnabled)
                        {
                            // Enable navigation.
                            agent.enabled = true;
                        }

                        // Set destination point.
                        agent.SetDestination(playerTransform.position);

                        // Reset attack parameters.
                        attackRange = -1;
                        animator.SetBool("attack", false);

                        // Set animation to move.
                        animator.SetFloat("move", 1);

                        if (body)
                        {
                            // Enable Rigidbody.
                            body.isKinematic = false;
                        }

                        // Player target found.
                        isPlayerTarget = true;

                        // Stop rotating to player.
                        if (rotateCoroutine != null)
                        {
                            // Stopping and nulling the rotation coroutine lets a later attack
                            // start a fresh RotateToPlayer.
                            StopCoroutine(rotateCoroutine);
                            rotateCoroutine = null;
                        }
                    }
                    // If bot lost the player.
                    else if (playerDistSqr >= playerLostDistanceSqr)
                    {
                        // Losing the player does not clear playerTransform, so the distance is
                        // still measured and the bot chases again once the player is back within
                        // playerDistance. Resetting isPlayerTarget and attackRange lets the patrol
                        // block below run.
                        if (!agent.isActiveAndEnabled)
                        {
                            // Enable navigation.
                            agent.enabled = true;
                        }

                        if (body)
                        {
                            // Enable Rigidbody.
                            body.isKinematic = false;
                        }

                        // Player target lost.
                        isPlayerTarget = false;

                        // Reset attack parameters.
                        attackRange = -1;
                    }
                }
                else
                {
                    // Player is dead.
                    isPlayerTarget = false;
                    attackRange = -1;
                }

                // Run around mode.
                if (attackRange == -1 && !isPlayerTarget)
                {
                    if (body)
                    {
                        // Enable Rigidbody.
                        body.isKinematic = false;
                    }

                    animator.SetBool("attack", false);
                    animator.SetFloat("move", 1);

                    // With a waypoint the bot patrols: once it is within the arrival radius, it
                    // picks another random waypoint from pathArea, which may be the same one.
                    if (waypoint)
                    {
                        // Path finding.
                        if (agent)
                        {
                            agent.enabled = true;
                        }

                        // Find another point if bot got needed position.
                        if ((selfTransform.position - waypoint.position).sqrMagnitude <= sqrDistanceToWaypoint)
                        {
                            // Random.Range with an int upper bound excludes Count, so the index
                            // stays valid while the list is not empty.
                            waypoint = pathArea.waypoints[UnityEngine.Random.Range(0, pathArea.waypoints.Count)];
                        }

                        agent.SetDestination(waypoint.position);
                        
                        if (!agent.isActiveAndEnabled)
                        {
                            // Enable navigation.
                            agent.enabled = true;
                        }
                    }
                    else                    {
                        // Random point finding.
                        if (pathArea)
                        {
                            // Here a waypoint and destination are set, but the agent is then
                            // disabled; the next tick takes the waypoint branch and re-enables it.
                            waypoint = pathArea.waypoints[UnityEngine.Random.Range(0, pathArea.waypoints.Count)];

                            if (agent.isStopped)
                            {
                                agent.isStopped = false;
                            }

                            agent.SetDestination(waypoint.position);
                        }

                        if (agent)
                        {
                            // disable path finding mode.
                            agent.enabled = false;
                        }
                    }
                }
            }

            // One-second tick. The loop ends after this wait once currentHealth is zero or below,
            // although death also stops the coroutine directly.
            yield return yi;
        } while (currentHealth > 0);
    }

    /// <summary>
    /// Drops the dead player as the target, so the next tick returns to patrol.
    /// </summary>
    private void PlayerDeath(GameObject obj)
    {
        // The agent is re-enabled at once because an attacking bot has it disabled.
        if (agent && !agent.isActiveAndEnabled)
        {
            // Enable navigation.
            agent.enabled = true;
        }

        // Player lost.
        playerTransform = null;
        isPlayerTarget = false;
        attackRange = -1;

        // Stop rotating to player.
        if (rotateCoroutine != null)
        {
            StopCoroutine(rotateCoroutine);
            rotateCoroutine = null;
        }
    }

    /// <summary>
    /// Runs each frame until the player reference is cleared, easing the bot's rotation toward the
    /// player. The check after the yield covers a player that was cleared or destroyed during the
    /// wait.
    /// </summary>
    private IEnumerator RotateToPlayer()
    {
        while (playerTransform != null)
        {
            yield return 0;

            if (playerTransform)
            {
                // Rotate with speed to player position.
                var neededRotation = Quaternion.LookRotation(playerTransform.position - selfTransform.position);
                // Uses fixedDeltaTime although it runs once per frame, so each frame turns a fixed
                // fraction of the remaining angle. Example: with a 0.02 fixed step and rotateSpeed
                // 10, each frame covers 20% of the remaining angle, whatever the frame rate.
                selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, neededRotation, Time.fixedDeltaTime * rotateSpeed);
            }
        }
    }

    /// <summary>
    /// Toggles damage on the melee manager's right and left weapons, skipping whichever is missing.
    /// </summary>
    private void SetWeapons(bool isActive)
    {
        if (meleeManager.rightWeapon)
        {
            meleeManager.rightWeapon.SetActiveDamage(isActive);
        }

        if (meleeManager.leftWeapon)
        {
            meleeManager.leftWeapon.SetActiveDamage(isActive);
        }
    }


    // vIMeleeFighter realisation.
    public bool isBlocking => false;

    /// <summary>
    /// The bot reports that it never blocks, attacks or carries arms and exposes no vCharacter, and
    /// the attack callbacks below do nothing; its attacks are driven only by the loop.
    /// </summary>
    public bool isAttacking => false;

    public bool isArmed => false;

    public vCharacter character => null;

    public void OnEnableAttack()
    {
    }

    public void OnDisableAttack()
    {
    }

    public void ResetAttackTriggers()
    {
    }

    public void BreakAttack(int breakAtkID)
    {
    }

    public void OnRecoil(int recoilID)
    {
    }

    public void OnReceiveAttack(vDamage damage, vIMeleeFighter attacker)
    {
        // Hits after death are ignored, so the death block and onDead run only once.
        if (isDead)
            return;

        // A null damage changes nothing. Health is not clamped: 10 health hit by 25 leaves -15,
        // which counts as dead.
        if (damage != null)
        {
            currentHealth -= damage.damageValue;

            if (spriteHealth)
            {
                spriteHealth.Damage(damage.damageValue);
            }

            if (onReceiveDamage != null)
            {
                // Add damage events trigger.
                onReceiveDamage(damage);
            }

            // Death stops both coroutines and the navigation and removes the map mark before
            // notifying onDead listeners.
            if (currentHealth <= 0)
            {
                isDead = true;
                animator.SetTrigger("death");
                SetWeapons(false);

                if (agent)
                {
                    agent.enabled = false;
                }

                if (MapMark)
                {
                    Destroy(MapMark);
                }
                // botCoroutine is not nulled here; the isDead guard keeps this block from running
                // again.
                if(botCoroutine != null)
                {
                    StopCoroutine(botCoroutine);
                }
                if (rotateCoroutine != null)
                {
                    StopCoroutine(rotateCoroutine);
                }
                if (onDead != null)
                {
                    // Add bot death events.
                    onDead(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Explicit interface members give the melee system this component's own transform and
    /// GameObject.
    /// </summary>
    Transform vIMeleeFighter.transform { get { return transform; } }

    GameObject vIMeleeFighter.gameObject { get { return this.gameObject; } }
}
