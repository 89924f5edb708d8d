// Part of the stand-in for the Invector character-controller asset: an AI character's state, senses and navigation.
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;

namespace Invector
{
    /// <summary>
    /// The AI's data: its state, its target, the waypoint area it patrols and the NavMeshAgent it
    /// walks with. The states are run by v_AIController (or by a game class of its own).
    /// </summary>
    public class v_AIMotor : vCharacter
    {
        public enum AIStates
        {
            Idle,
            PatrolSubPoints,
            PatrolWaypoints,
            Chase,
            FollowTarget,
            RunToPoint
        }

        static int seeds;

        public AIStates currentState = AIStates.Idle;
        public vWaypointArea pathArea;
        public bool randomWaypoints;
        /// <summary>Agent speeds, in units a second.</summary>
        public float patrolSpeed = 1.5f;
        public float chaseSpeed = 3.5f;
        public float patrollingStopDistance = 0.5f;
        public float distanceToChangeWaypoint = 1f;
        /// <summary>A target is seen within maxDetectDistance and lost beyond lostTargetDistance.</summary>
        public float maxDetectDistance = 10f;
        public float lostTargetDistance = 20f;
        public v_AISphereSensor sphereSensor = new v_AISphereSensor();
        [HideInInspector] public bool drawAgentPath;
        [HideInInspector] public Transform target;
        [HideInInspector] public bool canSeeTarget;

        protected NavMeshAgent agent;
        protected vMeleeManager meleeManager;
        protected bool isInit;
        protected Vector3 startPosition;
        protected Vector3 fwd;
        protected Vector3 combatMovement;
        protected float wait;
        protected vWaypoint targetWaypoint;
        protected vPoint targetPatrolPoint;
        protected List<vWaypoint> visitedWaypoint = new List<vWaypoint>();
        protected List<vPoint> visitedPatrolPoint = new List<vPoint>();
        protected int currentWaypoint = -1;
        protected int currentPatrolPoint = -1;
        protected System.Random randomWaypoint = new System.Random(++seeds);
        protected System.Random randomPatrolPoint = new System.Random(++seeds);

        Vector3 pointDestination;

        public bool isBlocking { get; protected set; }
        public bool isAttacking { get; protected set; }

        protected Transform selfTransform { get { return transform; } }

        /// <summary>The stand-in has no strafing around targets.</summary>
        protected bool OnStrafeArea { get { return false; } }

        /// <summary>Where the AI heads: the target's position while it runs to or follows a target, else the point last set.</summary>
        protected Vector3 destination
        {
            get
            {
                bool toTarget = currentState == AIStates.RunToPoint || currentState == AIStates.Chase || currentState == AIStates.FollowTarget;
                return toTarget && target != null ? target.position : pointDestination;
            }
            set { pointDestination = value; }
        }

        /// <summary>Takes the agent (adding one if missing) and the melee manager, and notes the start position.</summary>
        protected virtual void Init()
        {
            agent = GetComponent<NavMeshAgent>();
            if (agent == null) agent = gameObject.AddComponent<NavMeshAgent>();
            meleeManager = GetComponent<vMeleeManager>();
            startPosition = transform.position;
            pointDestination = startPosition;
            fwd = transform.forward;
            isInit = true;
        }

        /// <summary>Whether the agent has arrived, or has nowhere to go.</summary>
        protected bool AgentDone()
        {
            return !agent.isOnNavMesh || !agent.hasPath || agent.remainingDistance <= agent.stoppingDistance;
        }

        /// <summary>The stand-in has no ground to keep to.</summary>
        protected void CheckGroundDistance()
        {
        }

        /// <summary>The stand-in has no crouching.</summary>
        protected void CheckAutoCrouch()
        {
        }

        protected bool TargetAlive()
        {
            if (target == null || !target.gameObject.activeInHierarchy) return false;
            vCharacter character = target.GetComponent<vCharacter>();
            return character == null || !character.isDead;
        }

        protected float FlatDistance(Vector3 point)
        {
            Vector3 d = point - transform.position;
            d.y = 0f;
            return d.magnitude;
        }

        /// <summary>The nearest living thing within maxDetectDistance tagged as the sensor looks for.</summary>
        protected Transform FindTarget()
        {
            Transform best = null;
            float bestDistance = float.MaxValue;
            foreach (Collider c in Physics.OverlapSphere(transform.position, maxDetectDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                vCharacter character = c.GetComponentInParent<vCharacter>();
                Transform t = character != null ? character.transform : c.transform;
                if (t == transform || t.IsChildOf(transform) || !sphereSensor.tagsToDetect.Contains(t.tag)) continue;
                if (character != null && character.isDead) continue;
                float d = FlatDistance(t.position);
                if (d < bestDistance)
                {
                    best = t;
                    bestDistance = d;
                }
            }
            return best;
        }

        protected override void OnDeath()
        {
            base.OnDeath();
            isAttacking = false;
            if (meleeManager != null) meleeManager.SetActiveAttack(false);
            target = null;
            if (agent != null)
            {
                agent.ResetPath();
                agent.isStopped = true;
            }
        }
    }
}
