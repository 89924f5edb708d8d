/*
 * Drives a pupil NPC on top of the AI animator. Two coroutines, started from Start or OnEnable, do
 * the work: one runs a per-state routine every stateRoutineIteration seconds, and the other pushes
 * destination to the NavMesh agent every destinationRoutineIteration seconds. FixedUpdate turns
 * agent velocity into animator input. Callers such as RunningPlace and School, and the listener on
 * onReceiveDamage, steer the pupil by setting currentState, target, targetWaypoint, pathArea and
 * destination, which the routines read on their next pass. Patrol walks the waypoints of pathArea
 * and then the sub points of a waypoint, with wait counting down while the agent stands.
 */
using Invector;
using Invector.EventSystems;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Pupil : v_AIAnimator, vIMeleeFighter, vIAttackReceiver
{
    [Header("--- On Change State Events ---")]
    public UnityEvent onIdle;
    public UnityEvent onRunToPoint;
    public UnityEvent onPatrol;

    /// <summary>
    /// Last state whose change event was fired. StateRoutine compares it with currentState so that
    /// onIdle, onPatrol and onRunToPoint fire once per change, not on every pass.
    /// </summary>
    protected AIStates oldState;
    /// <summary>
    /// Handles of the two loops. OnDisable uses them to stop the loops, and Start uses them to skip
    /// starting loops that OnEnable already started.
    /// </summary>
    protected Coroutine stateCoroutine;
    protected Coroutine destinationCoroutine;

    [Header("--- Pupil parameters ---")]
    public PupilState pupilState = PupilState.None;

    [Header("--- Iterations ---")]
    public float stateRoutineIteration = 0.15f;
    /// <summary>
    /// Seconds between the times DestinationBehaviour re-sends destination to the agent.
    /// </summary>
    public float destinationRoutineIteration = 0.25f;

    public float findTargetIteration = 0.25f;
    /// <summary>
    /// Factor for the Mathf.Lerp of agent.speed. With 5 and a frame of 0.02 s, each pass moves
    /// speed 10% of the way to its goal.
    /// </summary>
    public float smoothSpeed = 5f;

    private Vector3 vecZero = Vector3.zero;

    /// <summary>
    /// Stays true until Start or OnDisable runs. The first OnEnable, which comes before Start,
    /// reads it and leaves Init to Start.
    /// </summary>
    private bool isFirstStart = true;

    /// <summary>
    /// Exposes this pupil as the vCharacter that the melee interfaces ask for.
    /// </summary>
    public Invector.CharacterController.vCharacter character
    {
        get
        {
            return this;
        }
    }

    public void BreakAttack(int breakAtkID)
    {
    }

    public void OnDisableAttack()
    {
    }

    public void OnEnableAttack()
    {
    }

    public void OnRecoil(int recoilID)
    {
    }

    public void ResetAttackTriggers()
    {
    }

    Transform vIMeleeFighter.transform
    {
        get
        {
            return base.transform;
        }
    }

    GameObject vIMeleeFighter.gameObject
    {
        get
        {
            return base.gameObject;
        }
    }

    public void OnReceiveAttack(vDamage damage, vIMeleeFighter attacker)
    {
        // The attacker's position decides whether the block faces the hit. When the attacker or
        // its character is null, the hit point is used instead.
        var attackerPosition = attacker == null || attacker.character == null ? damage.hitPosition : attacker.character.transform.position;

        if (!damage.ignoreDefense && this.isBlocking && meleeManager != null && meleeManager.CanBlockAttack(attackerPosition))
        {
            // meleeManager is already known to be non-null here, so block_reaction is the defense
            // rate. Only a positive rate is passed to ReduceDamage.
            var block_reaction = meleeManager == null ? 0 : meleeManager.GetDefenseRate();

            if (block_reaction > 0)
            {
                damage.ReduceDamage(block_reaction);
            }

            // When this fighter's block can break attacks, the attacker recoils with this
            // fighter's defense recoil ID.
            if (attacker != null && meleeManager != null && meleeManager.CanBreakAttack())
            {
                attacker.OnRecoil(meleeManager.GetDefenseRecoilID());
            }

            meleeManager.OnDefense();
        }

        // Unless the sensor is passive to damage, the sender becomes the target, its tag is added
        // to detection, and the state is set to Chase.
        if (!sphereSensor.passiveToDamage && damage.sender != null)
        {
            target = damage.sender;
            currentState = AIStates.Chase;
            sphereSensor.SetTagToDetect(damage.sender);
        }
        // The hit reaches TakeDamage whether or not it was blocked; the second argument is false
        // while blocking.
        TakeDamage(damage, !isBlocking);
    }

    /// <summary>
    /// Init has to run before the loops start. Clearing isFirstStart lets later re-enables init on
    /// their own. A pupil disabled and enabled again before Start has its loops from OnEnable
    /// already, so they are not started twice. Any damage now triggers the flee in
    /// RunToPoint(vDamage).
    /// </summary>
    protected virtual void Start()
    {
        Init();

        isFirstStart = false;

        if (stateCoroutine == null) stateCoroutine = StartCoroutine(StateRoutine());
        if (destinationCoroutine == null) destinationCoroutine = StartCoroutine(DestinationBehaviour());

        onReceiveDamage.AddListener(RunToPoint);
    }

    protected virtual void OnEnable()
    {
        // After a disable, Init runs here if needed. Once the pupil is initialized, both loops
        // restart with fresh handles.
        if (!isInit && !isFirstStart)
        {
            Init();
        }
        if (isInit)
        {
            stateCoroutine = StartCoroutine(StateRoutine());
            destinationCoroutine = StartCoroutine(DestinationBehaviour());
        }
    }

    protected virtual void OnDisable()
    {
        // Clearing the flag lets a re-enable that comes before Start run Init and start the loops
        // itself. The handles are stopped but not nulled, and OnEnable overwrites them when it
        // restarts the loops.
        isFirstStart = false;
        if (stateCoroutine != null)
            StopCoroutine(stateCoroutine);
        if (destinationCoroutine != null)
            StopCoroutine(destinationCoroutine);
    }

    protected void FixedUpdate()
    {
        // Each physics step drives the animator from the agent and applies health recovery.
        ControlLocomotion();
        HealthRecovery();
    }

    public void RunToPoint(vDamage damage)
    {
        // Flee response registered in Start. The school entrance area of SimpleBotsController,
        // when present, replaces pathArea and supplies a random waypoint as target. Otherwise a
        // random waypoint of the current pathArea is used. With neither area, target is left as it
        // was and only the two states change.
        if (damage != null)
        {
            targetWaypoint = null;
            if (SimpleBotsController.Instance && SimpleBotsController.Instance.enterToSchoolArea)
            {
                pathArea = SimpleBotsController.Instance.enterToSchoolArea;
                targetWaypoint = SimpleBotsController.Instance.enterToSchoolArea.GetRandomWayPoint();
                target = targetWaypoint.transform;
            }
            else if (pathArea)
            {
                targetWaypoint = pathArea.GetRandomWayPoint();
                target = targetWaypoint.transform;
            }
            pupilState = PupilState.EscapeFromSchool;
            this.currentState = AIStates.RunToPoint;
        }
    }
    public void SetPoint(vWaypoint waypoint)
    {
        // A living pupil gets the waypoint and loses its target, and currentState is left to the
        // caller. A dead pupil stays where it stands. A null waypoint on a living pupil changes
        // nothing.
        if (currentHealth > 0 && waypoint)
        {
            target = null;
            targetWaypoint = waypoint;
        }
        else if (currentHealth <= 0)
        {
            destination = transform.position;
            target = null;
        }
    }

    public void SetPoint(Vector3 position)
    {
        // Sends a living pupil to a fixed position. Destination and the agent path are set at
        // once, and because target is null, RunToPoint() checks arrival against this position.
        if (currentHealth > 0)
        {
            target = null;
            destination = position;
            agent.SetDestination(position);
            currentState = AIStates.RunToPoint;
            targetWaypoint = null;
        }
        else if (currentHealth <= 0)
        {
            destination = transform.position;
            target = null;
        }
    }
    public void SetPointForBot(Transform tform)
    {
        // A null transform is ignored. Otherwise SetBot decides what kind of point tform is.
        if (tform != null)
        {
            StartCoroutine(SetBot(tform));
        }
    }
    IEnumerator SetBot(Transform tform)
    {
        // Polls once per second while health is zero or below, so a dead pupil takes the order
        // once currentHealth rises above zero.
        while (currentHealth <= 0)
        {
            yield return new WaitForSeconds(1);
        }
        // A waypoint area becomes pathArea for waypoint patrol, and a single waypoint becomes
        // targetWaypoint. Any other transform is followed through SetPoint(Transform).
        vWaypointArea area = tform.GetComponent<vWaypointArea>();
        if (area)
        {
            pathArea = area;
            this.currentState = AIStates.PatrolWaypoints;
        }
        else
        {
            vWaypoint waypoint = tform.GetComponent<vWaypoint>();
            if (waypoint)
            {
                SetPoint(waypoint);
                this.currentState = AIStates.PatrolWaypoints;
            }
            else
            {
                SetPoint(tform);
            }
        }
    }
    public void SetPoint(Transform tform)
    {
        // Follows a transform that may move: RunToPoint() copies its position into destination on
        // each pass. canSeeTarget is also set true.
        if (currentHealth > 0)
        {
            target = tform;
            currentState = AIStates.RunToPoint;
            canSeeTarget = true;
            targetWaypoint = null;
        }
        else if (currentHealth <= 0)
        {
            destination = transform.position;
            target = null;
        }
    }

    private void ControlLocomotion()
    {
        // Speed and strafe input drop to zero when the agent has reached its goal while it drives
        // the position, or when movement is locked.
        if ((AgentDone() && agent.updatePosition) || lockMovement)
        {
            agent.speed = 0;
            combatMovement = vecZero;
        }

        if (agent.isOnOffMeshLink)
        {
            var speed = agent.desiredVelocity.magnitude;
            UpdateAnimator(!AgentDone() ? speed : 0, this.direction);
        }
        else
        {
            // Velocity source: the straight line to destination when the agent is disabled, the
            // agent's desired velocity when it moves the body, and otherwise the gap to the
            // agent's simulated next position.
            var desiredVelocity = !agent.enabled ? destination - selfTransform.position : agent.updatePosition ? agent.desiredVelocity : agent.nextPosition - selfTransform.position;
            if (OnStrafeArea)
            {
                // In a strafe area, the local-space direction is eased into combatMovement at 2 *
                // deltaTime per frame and sent as forward and sideways input. A move straight to
                // the right drives combatMovement toward (1, 0, 0).
                var strafeDir = selfTransform.InverseTransformDirection(desiredVelocity).normalized;
                combatMovement = Vector3.Lerp(combatMovement, strafeDir, 2 * Time.deltaTime);
                UpdateAnimator(!AgentDone() ? combatMovement.z : 0, combatMovement.x);
            }
            else
            {
                var speed = desiredVelocity.magnitude;
                combatMovement = vecZero;
                UpdateAnimator(!AgentDone() ? speed : 0, 0);
            }
        }
    }

    private Vector3 AgentDirection()
    {
        // While the agent is moving, the desired direction is its desired velocity. When it has
        // stopped, it is the flat direction to destination if a visible target lies in a strafe
        // area, and otherwise the current forward. fwd moves 20 * deltaTime of the way toward it
        // on each call.
        var desiredDirection = (!AgentDone()) ? agent.desiredVelocity : ((target != null) && OnStrafeArea && canSeeTarget) ? new Vector3(destination.x, selfTransform.position.y, destination.z) - selfTransform.position : selfTransform.forward;
        fwd = Vector3.Lerp(fwd, desiredDirection, 20f * Time.deltaTime);
        return fwd;
    }
    protected virtual IEnumerator DestinationBehaviour()
    {
        while (true)
        {
            // Because this loop re-sends destination, the state routines only have to change the
            // field.
            yield return new WaitForSeconds(destinationRoutineIteration);
            CheckGroundDistance();
            if (agent.updatePosition) UpdateDestination(destination);
        }
    }

    protected virtual void UpdateDestination(Vector3 position)
    {
        // SetDestination is called only while the agent is on the NavMesh, because Unity rejects
        // the call otherwise.
        if (agent.isOnNavMesh) agent.SetDestination(position);
        if (agent.enabled && agent.hasPath && drawAgentPath)
        {
            var prev = selfTransform.position;
            for (int i = 0; i < agent.path.corners.Length; i++)
            {
                var corner = agent.path.corners[i];
                prev = corner;
            }
        }
    }
    /// <summary>
    /// Use for after reload Scene - if agent is on navmesh
    /// </summary>
    protected void CheckIsOnNavMesh()
    {
        if (!agent.isOnNavMesh && agent.enabled && !ragdolled)
        {
            // A health of zero puts the pupil on the dead branches of SetPoint and into the health
            // waits in Idle and SetBot.
            currentHealth = 0;
        }
    }

    protected IEnumerator StateRoutine()
    {
        // On each loop: the NavMesh and crouch checks run, then the loop waits
        // stateRoutineIteration. Unless movement is locked, it fires the change event when
        // currentState differs from oldState and runs one pass of that state's routine to
        // completion. A state with no case only waits.
        while (this.enabled)
        {
            CheckIsOnNavMesh();
            CheckAutoCrouch();
            yield return new WaitForSeconds(stateRoutineIteration);
            if (!lockMovement)
            {
                switch (currentState)
                {
                    case AIStates.Idle:
                        if (currentState != oldState)
                        {
                            onIdle.Invoke();
                            oldState = currentState;
                        }
                        yield return StartCoroutine(Idle());
                        break;
                    case AIStates.PatrolSubPoints:
                        if (currentState != oldState)
                        {
                            onPatrol.Invoke();
                            oldState = currentState;
                        }
                        yield return StartCoroutine(PatrolSubPoints());
                        break;
                    case AIStates.PatrolWaypoints:
                        if (currentState != oldState)
                        {
                            onPatrol.Invoke();
                            oldState = currentState;
                        }
                        yield return StartCoroutine(PatrolWaypoints());
                        break;
                    case AIStates.RunToPoint:
                        if (currentState != oldState)
                        {
                            onRunToPoint.Invoke();
                            oldState = currentState;
                        }
                        yield return StartCoroutine(RunToPoint());
                        break;
                }
            }
        }
    }

    protected IEnumerator Idle()
    {
        // Idle waits while the pupil is dead. Far from startPosition with no waypoints, it
        // switches to PatrolWaypoints, whose fallback walks back to startPosition. With waypoints
        // it also patrols. Otherwise it eases speed toward zero.
        while (currentHealth <= 0)
        {
            yield return null;
        }
        if (agent.enabled &&
            Vector3.Distance(selfTransform.position, startPosition) > agent.stoppingDistance)
        {
            if (!pathArea || pathArea.waypoints.Count == 0)
            {
                this.currentState = AIStates.PatrolWaypoints;
                yield break;
            }
        }
        if (pathArea && pathArea.waypoints.Count > 0)
        {
            this.currentState = AIStates.PatrolWaypoints;
        }
        else
        {
            agent.speed = Mathf.Lerp(agent.speed, 0, smoothSpeed * Time.deltaTime);
        }
    }

    protected IEnumerator RunToPoint()
    {
        while (!agent.enabled)
        {
            yield return null;
        }
        // One pass: wait for the agent, then ease speed toward chaseSpeed with the patrol stopping
        // distance.
        agent.speed = Mathf.Lerp(agent.speed, chaseSpeed, smoothSpeed * Time.deltaTime);
        agent.stoppingDistance = patrollingStopDistance;
        // The pupil heads for its target while it has one; the arrival check uses destination.
        if (target) destination = target.position;
        // With patrollingStopDistance 1, a pupil 0.8 away switches to Idle, which sends it back to
        // patrol if pathArea has waypoints.
        if (Vector3.Distance(selfTransform.position, destination) < patrollingStopDistance)
        {
            this.currentState = AIStates.Idle;
        }
    }
    protected IEnumerator PatrolSubPoints()
    {
        while (!agent.enabled)
        {
            yield return null;
        }
        // Each pass handles the sub points of targetWaypoint the way PatrolWaypoints handles
        // waypoints. The first pass only picks a point. With no targetWaypoint, the pass does
        // nothing.
        if (targetWaypoint)
        {
            if (targetPatrolPoint == null || !targetPatrolPoint.isValid)
            {
                targetPatrolPoint = GetPatrolPoint(targetWaypoint);
            }
            else
            {
                agent.speed = Mathf.Lerp(agent.speed, !agent.hasPath || !targetPatrolPoint.isValid ? 0 : patrolSpeed, smoothSpeed * Time.deltaTime);
                agent.stoppingDistance = patrollingStopDistance;
                destination = !targetPatrolPoint.isValid ? selfTransform.position : targetPatrolPoint.position;
                // A pupil inside the radius that may enter does so, starts its timeToStay, and
                // records the point in visitedPatrolPoint. The size of that list decides when the
                // waypoint is finished.
                if (Vector3.Distance(selfTransform.position, destination) < targetPatrolPoint.areaRadius && targetPatrolPoint.CanEnter(selfTransform) && !targetPatrolPoint.IsOnWay(selfTransform))
                {
                    targetPatrolPoint.Enter(selfTransform);
                    wait = targetPatrolPoint.timeToStay;
                    visitedPatrolPoint.Add(targetPatrolPoint);
                }
                else if (Vector3.Distance(selfTransform.position, destination) < targetPatrolPoint.areaRadius)
                {
                    // When the pupil is inside the radius but is refused entry, or the point has
                    // become invalid, it picks another point.
                    if (!targetPatrolPoint.CanEnter(selfTransform) || !targetPatrolPoint.isValid)
                    {
                        targetPatrolPoint = GetPatrolPoint(targetWaypoint);
                    }
                }

                // wait only drains while the agent's desired velocity is zero, by one frame's
                // deltaTime per pass. For example, with timeToStay 2, passes about 0.15 s apart
                // and frames of 0.02 s, the pupil stays about 100 passes, roughly 15 s.
                if (targetPatrolPoint != null && targetPatrolPoint.IsOnWay(selfTransform) && Vector3.Distance(selfTransform.position, destination) < distanceToChangeWaypoint)
                {
                    if (wait <= 0 || !targetPatrolPoint.isValid)
                    {
                        wait = 0;
                        // Once as many points have been visited as the waypoint has valid sub
                        // points, the pupil exits both and returns to waypoint patrol with a
                        // cleared history. Otherwise it exits this point and picks the next.
                        if (
                            visitedPatrolPoint.Count ==
                                pathArea.GetValidSubPoints(targetWaypoint).Count
                            )
                        {
                            currentState = AIStates.PatrolWaypoints;
                            targetWaypoint.Exit(selfTransform);
                            targetPatrolPoint.Exit(selfTransform);
                            targetWaypoint = null;
                            targetPatrolPoint = null;
                            visitedPatrolPoint.Clear();
                        }
                        else
                        {
                            targetPatrolPoint.Exit(selfTransform);
                            targetPatrolPoint = GetPatrolPoint(targetWaypoint);
                        }
                    }
                    else if (wait > 0)
                    {
                        if (agent.desiredVelocity.magnitude == 0)
                        {
                            wait -= Time.deltaTime;
                        }
                    }
                }
            }
        }
    }
    protected IEnumerator PatrolWaypoints()
    {
        while (!agent.enabled)
        {
            yield return null;
        }
        // Each pass advances waypoint patrol over pathArea: choose a waypoint, approach it at
        // patrolSpeed, enter it inside its radius when allowed, wait timeToStay while standing,
        // then move on.
        if (pathArea != null && pathArea.waypoints.Count > 0)
        {
            if (targetWaypoint == null || !targetWaypoint.isValid)
            {
                targetWaypoint = GetWaypoint();
            }
            else
            {
                // Speed eases toward zero while the agent has no path yet or the waypoint has
                // become invalid.
                agent.speed = Mathf.Lerp(agent.speed, !agent.hasPath || !targetWaypoint.isValid ? 0 : patrolSpeed, smoothSpeed * Time.deltaTime);
                agent.stoppingDistance = patrollingStopDistance;
                destination = targetWaypoint.position;
                if (Vector3.Distance(transform.position, destination) < targetWaypoint.areaRadius && targetWaypoint.CanEnter(selfTransform) && !targetWaypoint.IsOnWay(selfTransform))
                {
                    targetWaypoint.Enter(selfTransform);
                    wait = targetWaypoint.timeToStay;
                }
                else if (Vector3.Distance(selfTransform.position, destination) < targetWaypoint.areaRadius)
                {
                    if (!targetWaypoint.CanEnter(selfTransform) || !targetWaypoint.isValid)
                    {
                        targetWaypoint = GetWaypoint();
                    }

                }

                if (targetWaypoint != null && targetWaypoint.IsOnWay(selfTransform) && Vector3.Distance(selfTransform.position, destination) < distanceToChangeWaypoint)
                {
                    if (wait <= 0 || !targetWaypoint.isValid)
                    {
                        wait = 0;
                        // A waypoint with sub points hands over to PatrolSubPoints and keeps
                        // targetWaypoint. A waypoint without them is exited, the sub point history
                        // is cleared, and the next waypoint is chosen.
                        if (targetWaypoint.subPoints.Count > 0)
                        {
                            currentState = AIStates.PatrolSubPoints;
                        }
                        else
                        {
                            targetWaypoint.Exit(selfTransform);
                            visitedPatrolPoint.Clear();
                            targetWaypoint = GetWaypoint();
                        }
                    }
                    else if (wait > 0)
                    {
                        if (agent.desiredVelocity.magnitude == 0)
                        {
                            wait -= Time.deltaTime;
                        }
                    }
                }
            }
        }
        else if (Vector3.Distance(selfTransform.position, startPosition) > patrollingStopDistance)
        {
            //No waypoints but we need navigate to start position
            agent.speed = Mathf.Lerp(agent.speed, patrolSpeed, smoothSpeed * Time.deltaTime);
            agent.stoppingDistance = patrollingStopDistance;
            destination = startPosition;
        }
    }

    private vWaypoint GetWaypoint()
    {

        // Picks from the valid waypoints of pathArea, at random or by stepping currentWaypoint and
        // wrapping. With 3 valid points and currentWaypoint 2, the step gives 3, which wraps to 0.
        var waypoints = pathArea.GetValidPoints();
        if (randomWaypoints)
        {
            currentWaypoint = randomWaypoint.Next(waypoints.Count);
        }
        else
        {
            currentWaypoint++;
        }
        if (currentWaypoint >= waypoints.Count)
            currentWaypoint = 0;

        // With no valid points, the agent is stopped and null is returned. Callers then try again
        // on a later pass.
        if (waypoints.Count == 0)
        {
            agent.isStopped = true;
            return null;
        }
        // The visited history is reset once it holds as many entries as there are valid points. A
        // pick that is still in the history returns null without stopping the agent.
        if (visitedWaypoint.Count == waypoints.Count)
        {
            visitedWaypoint.Clear();
        }


        if (visitedWaypoint.Contains(waypoints[currentWaypoint]))
        {
            return null;
        }
        agent.isStopped = false;
        return waypoints[currentWaypoint];
    }

    private vPoint GetPatrolPoint(vWaypoint waypoint)
    {
        // Works like GetWaypoint for the sub points of waypoint, using its randomPatrolPoint flag
        // and currentPatrolPoint. A visited point returns null, so PatrolSubPoints retries on
        // later passes until it lands on an unvisited one.
        var points = pathArea.GetValidSubPoints(waypoint);
        if (waypoint.randomPatrolPoint)
        {
            currentPatrolPoint = randomPatrolPoint.Next(points.Count);
        }
        else
        {
            currentPatrolPoint++;
        }
        if (currentPatrolPoint >= points.Count)
            currentPatrolPoint = 0;

        if (points.Count == 0)
        {

            agent.isStopped = true;
            return null;
        }
        if (visitedPatrolPoint.Contains(points[currentPatrolPoint]))
        {
            return null;
        }
        agent.isStopped = false;
        return points[currentPatrolPoint];
    }
}
