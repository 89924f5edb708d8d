// Stand-in for the Unity engine: the navigation agent walks straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        /// <summary>
        /// The stub treats the agent as on the mesh whenever it is active and enabled, wherever it
        /// stands. Unity reports true only when the agent is placed on a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition { get; set; }
        public NavMeshPath path { get; set; } = new NavMeshPath();

        public Vector3 destination
        {
            get { return target; }
        }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(Flat(transform.position), Flat(target)) : 0f; } }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || isStopped || remainingDistance <= stoppingDistance) return Vector3.zero;
                return (Flat(target) - Flat(transform.position)).normalized * speed;
            }
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            this.target = target;
            hasPath = true;
            path = new NavMeshPath { corners = new[] { transform.position, target } };
            return true;
        }

        public void ResetPath() { hasPath = false; }

        internal override void EngineUpdate(float dt)
        {
            velocity = desiredVelocity;
            Vector3 step = Vector3.ClampMagnitude(velocity * dt, remainingDistance);
            nextPosition = transform.position + step;
            if (!updatePosition) return;
            transform.position = nextPosition;
            if (updateRotation && step.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(Flat(step));
        }
    }
}
