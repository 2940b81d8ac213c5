/*
 * Records each Nightmare whose collider enters any child TriggerDelegate. On ManualTriggerExit it
 * tells each recorded nightmare that it left the lantern spot light collider layer, then empties
 * the record.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Handles the manual exit trigger of the nightmares colliding with the LanternCoffeeFilter 
/// </summary> 
public class LanternCollidersNightmaresManualTrigger : MonoBehaviour
{
    private List<Nightmare> m_collidingNightmares;

    private void Awake()
    {
        m_collidingNightmares = new List<Nightmare>();
        var triggerDelegates = GetComponentsInChildren<TriggerDelegate>();
        foreach (var triggerDelegate in triggerDelegates)
        {
            triggerDelegate.AddOnTriggerEnterDelegate(OnNightmareCollisionTrigger);
        }
    }

    private void OnNightmareCollisionTrigger(Collider collider)
    {
        Nightmare nightmare = collider.GetComponentInParent<Nightmare>();
        if (nightmare != null)
        {
            // Only entries are recorded, so a nightmare that entered twice is listed twice and
            // receives two manual exits.
            m_collidingNightmares.Add(nightmare);
        }
    }

    public void ManualTriggerExit()
    {
        foreach (Nightmare nightmare in m_collidingNightmares)
        {
            nightmare.ManualTriggerExit(Layers.LanternSpotLightsCollider);
        }
        m_collidingNightmares.Clear();
    }
}
