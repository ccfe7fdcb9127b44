// Stand-in for the Unity engine: NavMeshAgent moving its transform straight toward its destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized] bool m_HasPath;
        [NonSerialized] Vector3 m_Destination;
        public float speed { get; set; } = 3.5f;
        [NonSerialized] bool m_Stopped;
        public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
        [Obsolete("use isStopped")] public void Stop() { m_Stopped = true; }
        [Obsolete("use isStopped")] public void Resume() { m_Stopped = false; }
        internal override void EngineUpdate()
        {
            // Moves straight toward the destination at speed, with no path search or acceleration,
            // unlike Unity's agent.
            if (m_HasPath && !m_Stopped) transform.position = Vector3.MoveTowards(transform.position, m_Destination, speed * Time.deltaTime);
        }
    }
}
