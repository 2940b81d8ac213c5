/*
 * Carries a damage amount and applies it to a Health, then notifies listeners registered on the
 * multicast delegate.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    [Header("Damage"), Tooltip("This entity's damage points.")]
    public int DamagePoints = 20;
    [System.NonSerialized]
    public GameObject Vehicle;
    [System.NonSerialized]
    public GameObject DamageDealer;

    public delegate void OnDamageDealtDelegate();
    public OnDamageDealtDelegate m_onDamageDealtDelegate;

    /// <summary>
    /// OnDamageDealt runs after TakeDamage whatever the outcome, so listeners fire even when the
    /// target was invulnerable or already dead.
    /// </summary>
    public void DealDamage(Health target)
    {
        target.TakeDamage(this);
        OnDamageDealt();
    }

    public virtual void OnDamageDealt()
    {
        m_onDamageDealtDelegate?.Invoke();
    }
}
