/*
 * Heals the Health on Lantern.Instance by a set amount when collected, whichever actor picks it
 * up.
 */
using UnityEngine;

public class LanternHealCollectible : Collectible
{
    [SerializeField, Tooltip("The amount of heal for the lantern.")]
    private int m_healthPoints;

    public override void Collect(GameObject actor)
    {
        Health lanternHealth = Lantern.Instance.GetComponent<Health>();
        lanternHealth.Heal(m_healthPoints);
    }
}
