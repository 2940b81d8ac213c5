/*
 * Each frame, sends the NavMeshAgent toward the lantern's current position while the agent is
 * enabled. Disabling the agent, as Nightmare's knock-back does, pauses the chase.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class NightmareRoutine : MonoBehaviour
{
    private Transform m_target;
    private NavMeshAgent m_agent;

    private void Start()
    {
        m_target = Lantern.Instance.transform;
        m_agent = GetComponent<NavMeshAgent>();
    }

    private void Update()
    {
        if (m_agent.enabled) {
            m_agent.SetDestination(m_target.position);
        }
    }
}
