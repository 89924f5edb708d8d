// Part of the stand-in for the Invector character-controller asset: the melee AI that patrols, chases and attacks.
using Invector.CharacterController;
using Invector.EventSystems;
using UnityEngine;

namespace Invector
{
    /// <summary>
    /// Each fixed step: Idle goes on patrol when the area has waypoints (else walks back to where
    /// it started); patrolling walks the area's waypoints (in turn, or at random with
    /// randomWaypoints) staying timeToStay at each. While idle or patrolling it looks out every
    /// lookInterval: anything the sensor looks for within maxDetectDistance becomes the target and
    /// is chased. Within the weapon's reach the AI stops, faces the target and attacks every
    /// attackInterval seconds, its weapons dealing damage for attackDuration; a target dead or
    /// beyond lostTargetDistance is dropped. RunToPoint walks to the target or point set and goes
    /// Idle there; FollowTarget follows without attacking. Being hit makes the attacker the target
    /// (unless the sensor is passive).
    /// </summary>
    public class v_AIController : v_AIAnimator, vIMeleeFighter
    {
        public float attackInterval = 1.5f;
        public float attackDuration = 0.5f;

        /// <summary>How often an idle or patrolling AI looks out for a target.</summary>
        public float lookInterval = 0.25f;

        float nextAttackTime;
        float attackEndTime;
        float nextLookTime;

        public vCharacter character { get { return this; } }

        protected virtual void Start()
        {
            Init();
        }

        protected virtual void OnDisable()
        {
            if (isAttacking) SetAttack(false);
        }

        protected virtual void FixedUpdate()
        {
            if (!isInit) return;
            if (isAttacking && Time.time >= attackEndTime) SetAttack(false);
            if (isDead) return;
            HealthRecovery();
            if (lockMovement)
            {
                Halt();
                return;
            }
            bool looking = currentState == AIStates.Idle || currentState == AIStates.PatrolWaypoints || currentState == AIStates.PatrolSubPoints;
            if (looking && Time.time >= nextLookTime)
            {
                nextLookTime = Time.time + lookInterval;
                Transform seen = FindTarget();
                if (seen != null) SetTarget(seen);
            }
            switch (currentState)
            {
                case AIStates.Idle:
                    if (pathArea != null && pathArea.waypoints.Count > 0) currentState = AIStates.PatrolWaypoints;
                    else if (FlatDistance(startPosition) > patrollingStopDistance) GoTo(startPosition, patrolSpeed, patrollingStopDistance);
                    else Halt();
                    break;
                case AIStates.PatrolWaypoints:
                case AIStates.PatrolSubPoints:
                    Patrol();
                    break;
                case AIStates.Chase:
                    Chase();
                    break;
                case AIStates.FollowTarget:
                    if (!TargetAlive()) DropTarget();
                    else GoTo(target.position, chaseSpeed, distanceToChangeWaypoint);
                    break;
                case AIStates.RunToPoint:
                    GoTo(destination, chaseSpeed, patrollingStopDistance);
                    if (FlatDistance(destination) <= patrollingStopDistance + 0.1f)
                    {
                        target = null;
                        currentState = AIStates.Idle;
                    }
                    break;
            }
        }

        /// <summary>Chases t from now on.</summary>
        public void SetTarget(Transform t)
        {
            if (t == null || isDead) return;
            if (isSitting) StandUp();
            target = t;
            canSeeTarget = true;
            currentState = AIStates.Chase;
        }

        void DropTarget()
        {
            target = null;
            canSeeTarget = false;
            currentState = AIStates.Idle;
            Halt();
        }

        void Patrol()
        {
            if (pathArea == null || pathArea.waypoints.Count == 0)
            {
                currentState = AIStates.Idle;
                return;
            }
            if (targetWaypoint == null || !targetWaypoint.isValid)
            {
                targetWaypoint = NextWaypoint();
                if (targetWaypoint == null) Halt();
                return;
            }
            GoTo(targetWaypoint.position, patrolSpeed, patrollingStopDistance);
            if (FlatDistance(targetWaypoint.position) > Mathf.Max(targetWaypoint.areaRadius, patrollingStopDistance + 0.1f)) return;
            if (!targetWaypoint.IsOnWay(selfTransform))
            {
                if (!targetWaypoint.CanEnter(selfTransform))
                {
                    targetWaypoint = NextWaypoint();
                    return;
                }
                targetWaypoint.Enter(selfTransform);
                wait = targetWaypoint.timeToStay;
            }
            wait -= Time.deltaTime;
            if (wait <= 0f)
            {
                targetWaypoint.Exit(selfTransform);
                targetWaypoint = NextWaypoint();
            }
        }

        vWaypoint NextWaypoint()
        {
            var valid = pathArea.GetValidPoints();
            if (valid.Count == 0) return null;
            currentWaypoint = randomWaypoints ? randomWaypoint.Next(valid.Count) : (currentWaypoint + 1) % valid.Count;
            return valid[currentWaypoint];
        }

        void Chase()
        {
            if (!TargetAlive() || FlatDistance(target.position) > lostTargetDistance)
            {
                DropTarget();
                return;
            }
            float reach = meleeManager != null ? meleeManager.GetAttackDistance() : 1f;
            if (FlatDistance(target.position) > reach)
            {
                GoTo(target.position, chaseSpeed, reach * 0.8f);
                return;
            }
            Halt();
            Vector3 face = target.position - transform.position;
            face.y = 0f;
            if (face.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(face);
            if (meleeManager != null && !isAttacking && Time.time >= nextAttackTime)
            {
                SetAttack(true);
                attackEndTime = Time.time + attackDuration;
                nextAttackTime = Time.time + attackInterval;
            }
        }

        void GoTo(Vector3 point, float speed, float stoppingDistance)
        {
            destination = point;
            if (!agent.isOnNavMesh) return;
            agent.speed = speed;
            agent.stoppingDistance = stoppingDistance;
            agent.isStopped = false;
            if (!agent.hasPath || (agent.destination - point).sqrMagnitude > 0.01f) agent.SetDestination(point);
        }

        void Halt()
        {
            if (agent != null && agent.hasPath) agent.ResetPath();
        }

        public void OnReceiveAttack(vDamage damage, vIMeleeFighter attacker)
        {
            if (damage == null || isDead) return;
            if (!sphereSensor.passiveToDamage && damage.sender != null) SetTarget(damage.sender);
            TakeDamage(damage);
        }

        void SetAttack(bool on)
        {
            isAttacking = on;
            if (meleeManager != null) meleeManager.SetActiveAttack(on);
        }

        public void OnRecoil(int recoilID)
        {
            SetAttack(false);
            nextAttackTime = Time.time + attackInterval;
        }
    }
}
