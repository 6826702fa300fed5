// Stand-in for Unity's NavMeshAgent: walks straight at its speed on its own height, faces its way,
// and stops within the stopping distance; within a hair of that stop it counts as there.
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        [System.NonSerialized] Vector3 target;
        [System.NonSerialized] bool hasPath;

        // The last step's round trip through a parent's pose leaves a remainder of about 1e-6.
        const float Arrived = 1e-3f;

        public Vector3 destination => hasPath ? target : transform.position;

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasPath = true;
            return true;
        }

        Vector3 Flat => new Vector3(target.x, transform.position.y, target.z) - transform.position;

        public float remainingDistance
        {
            get
            {
                float left = hasPath ? Flat.magnitude : 0f;
                return left - stoppingDistance > Arrived ? left : Mathf.Min(left, stoppingDistance);
            }
        }

        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent agent in Engine.FindAll<NavMeshAgent>())
                if (agent.isEnabled && agent.hasPath && !agent.isStopped) agent.Walk(dt);
        }

        void Walk(float dt)
        {
            Vector3 way = Flat;
            float left = way.magnitude - stoppingDistance;
            if (left <= Arrived) return;
            transform.rotation = Quaternion.LookRotation(way);
            // The last step lands at the stopping distance.
            Vector3 goal = new Vector3(target.x, transform.position.y, target.z) - way.normalized * stoppingDistance;
            transform.position = speed * dt >= left ? goal : transform.position + way.normalized * (speed * dt);
        }
    }
}
