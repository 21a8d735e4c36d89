// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine): no navmesh; each frame the agent walks its transform
// in a straight line toward the destination at speed, and the path ends on arrival. A MonoBehaviour here (a
// Behaviour in Unity) so that Engine sends it Update and OnDisable.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public NavMeshPath path { get; } = new NavMeshPath();

        // Every place counts as on the navmesh, so an enabled agent on an active object is on it.
        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        public Vector3 destination
        {
            get { return m_Destination; }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        // Where the agent wants to go this frame: toward the destination at speed, zero when it is not walking.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || isStopped || !isOnNavMesh)
                {
                    return Vector3.zero;
                }
                return (m_Destination - transform.position).normalized * speed;
            }
        }

        // As in Unity, fails (with an error) when the agent is not on the navmesh.
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            path.corners = new[] { transform.position, target };
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            path.ClearCorners();
        }

        // A disabled agent leaves the navmesh and loses its path.
        private void OnDisable()
        {
            ResetPath();
        }

        private void Update()
        {
            if (!m_HasPath || isStopped)
            {
                return;
            }
            Vector3 position = transform.position;
            float left = Vector3.Distance(position, m_Destination);
            float step = speed * Time.deltaTime;
            if (step >= left)
            {
                transform.position = m_Destination;
                ResetPath();
                return;
            }
            transform.position = position + (m_Destination - position) * (step / left);
            path.corners = new[] { transform.position, m_Destination };
        }
    }
}
