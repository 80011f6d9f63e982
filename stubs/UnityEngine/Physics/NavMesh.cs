// Stand-in for the Unity engine (UnityEngine.AI.NavMeshAgent, NavMeshObstacle): an agent walks
// straight to its destination over the ground at its speed unless stopped; no navmesh is baked.
// Written plainly; not Unity's code.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool isStopped;

        public Vector3 destination { get; private set; }

        public bool hasPath { get; private set; }

        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            Vector3 toTarget = Flat(destination - transform.position);
            float distance = toTarget.magnitude;
            if (distance <= Mathf.Max(stoppingDistance, 1e-3f)) return;
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            Vector3 move = toTarget / distance * Mathf.Max(0f, step);
            transform.position += move;
            velocity = Time.deltaTime > 0f ? move / Time.deltaTime : Vector3.zero;
            Quaternion look = Quaternion.LookRotation(toTarget);
            float angle = Quaternion.Angle(transform.rotation, look);
            if (angle > 0f) transform.rotation = Quaternion.Slerp(transform.rotation, look, Mathf.Min(1f, angularSpeed * Time.deltaTime / angle));
        }
    }

    /// <summary>
    /// This stub's body is empty, so agents walk straight through the obstacle, unlike Unity, where
    /// a NavMeshObstacle blocks agents or carves the navmesh around itself.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
    }
}
