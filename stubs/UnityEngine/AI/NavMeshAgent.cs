// Stand-in for Unity's NavMeshAgent: holds the destination and reports the distance to it; the agent does not move.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }
    }
}
