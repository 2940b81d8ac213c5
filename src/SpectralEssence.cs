/*
 * Runs the particle system at triple speed for its first 0.8 seconds, then at normal speed, and
 * calls Reset on TimeToLive when the object starts.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
[RequireComponent(typeof(TimeToLive))]

public class SpectralEssence : MonoBehaviour
{
    private ParticleSystem m_particleSystem;
    private TimeToLive m_timeToLive;

    private void Start()
    {
        m_particleSystem = GetComponent<ParticleSystem>();
        m_timeToLive = GetComponent<TimeToLive>();

        StartCoroutine(SpawnCoroutine());

        m_timeToLive.Reset();
    }

    private IEnumerator SpawnCoroutine()
    {
        // The main module is a view onto the particle system, so setting simulationSpeed on this
        // local still changes the system.
        var main = m_particleSystem.main;
        main.simulationSpeed = 3;
        yield return new WaitForSeconds(0.8f);
        main.simulationSpeed = 1;
    }
}
