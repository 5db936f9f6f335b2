// Stand-in for Unity's navigation (UnityEngine.AI): the agent holds its destination and stopped state; no path finding.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float stoppingDistance;
        public bool isStopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
    }
}
