/*
 * Tracks an entity's hit points between 0 and MaxHealthPoints and raises damage, death and heal
 * notifications. TakeDamage lowers the value and calls OnDamageTaken, then OnDeath once the value
 * reaches 0; Heal raises it and calls OnHeal. Each hook invokes the delegates registered through
 * the Add methods, and subclasses can override the hooks to react differently.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [Header("Health"), Tooltip("This entity's max health points.")]
    public int MaxHealthPoints = 100;
    [Tooltip("This entity's current health points.")]
    public int HealthPoints = 100;
    [Tooltip("If this entity is vulnerable.")]
    public bool IsVulnerable;

    private OnDamageTakenDelegate m_onDamageTakenDelegate;
    private OnDeathDelegate m_onDeathDelegate;
    private OnHealDelegate m_onHealDelegate;

    public bool IsAlive { get { return HealthPoints > 0; } }
    public int InitialHealthPoints { get { return MaxHealthPoints; } }
    public float PercentageHealth { get { return (float)HealthPoints / MaxHealthPoints; } }

    public delegate void OnDamageTakenDelegate(Damage damage);
    public delegate void OnDeathDelegate(Damage damage);
    public delegate void OnHealDelegate(int healPoints);

    public void TakeDamage(Damage damage)
    {
        // Invulnerable or already dead entities ignore hits, so death fires once: with 15 points,
        // a 20-point hit clamps to 0 and triggers OnDeath, and later hits are skipped.
        if (IsVulnerable && HealthPoints > 0)
        {
            HealthPoints = Mathf.Clamp(HealthPoints - damage.DamagePoints, 0, MaxHealthPoints);
            OnDamageTaken(damage);

            if (HealthPoints == 0)
            {
                OnDeath(damage);
            }
        }
    }

    protected virtual void OnDamageTaken(Damage damage)
    {
        m_onDamageTakenDelegate?.Invoke(damage);
    }

    protected virtual void OnDeath(Damage damage)
    {
        m_onDeathDelegate?.Invoke(damage);
    }

    public void Heal(int healPoints)
    {
        // A health of 0 still passes this check, so a heal can raise a dead entity back above
        // zero.
        if (HealthPoints >= 0)
        {
            HealthPoints = Mathf.Clamp(HealthPoints + healPoints, 0, MaxHealthPoints);
            OnHeal(healPoints);
        }
    }

    protected virtual void OnHeal(int healPoints)
    {
        m_onHealDelegate?.Invoke(healPoints);
    }

    public void AddOnDamageTakenDelegate(OnDamageTakenDelegate onDamageTakenDelegate)
    {
        m_onDamageTakenDelegate += onDamageTakenDelegate;
    }

    public void AddOnDeathDelegate(OnDeathDelegate onDeathDelegate)
    {
        m_onDeathDelegate += onDeathDelegate;
    }

    public void AddOnHealDelegate(OnHealDelegate onHealDelegate)
    {
        m_onHealDelegate += onHealDelegate;
    }
}
