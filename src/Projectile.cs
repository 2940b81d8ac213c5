/*
 * A shot that is activated and reused by a shooter. Fire sets the Rigidbody velocity along the
 * spawn transform's up axis, flattened to the horizontal plane, takes the shooter's Damage and
 * marks itself as its vehicle. On trigger contact it damages a vulnerable Health and deactivates
 * itself, and it also deactivates on touching a wall.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource)), RequireComponent(typeof(Rigidbody)), RequireComponent(typeof(TimeToLive))]
public class Projectile : MonoBehaviour
{
    public AudioClip FireAudioClip => m_onFireAudioClip;
    public ProjectileShooter DamageDealer { get; private set; }
    public ProjectileShooter Shooter { get; private set; }

    [Header("Projectile")]
    [SerializeField, Tooltip("Audio clip that should be played on fire.")]
    AudioClip m_onFireAudioClip;
    public GameObject OnHitFX;

    Rigidbody m_rigidbody;
    TimeToLive m_timeToLive;
    Damage m_damage;

    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_timeToLive = GetComponent<TimeToLive>();
    }

    public virtual void Fire(Transform originTransform, float velocity, ProjectileShooter shooter)
    {
        var force = originTransform.TransformDirection(Vector3.up * velocity);
        // Zeroing y keeps the shot horizontal, so a tilted spawn transform gives a speed lower
        // than velocity.
        force.y = 0;

        Shooter = shooter;
        m_damage = Shooter.Damage;
        // Damage is a component shared by all of this shooter's projectiles, so Vehicle is
        // reassigned on every Fire.
        m_damage.Vehicle = gameObject;
        m_rigidbody.velocity = force;
        m_timeToLive.Reset();
    }

    private void OnTriggerEnter(Collider other)
    {
        Health health = other.GetComponent<Health>();

        // The bool cast uses Unity's object check, so a missing or destroyed Health is skipped.
        if ((bool)health && health.IsVulnerable) {
            health.TakeDamage(m_damage);
            gameObject.SetActive(false);
        }
        if (other.gameObject.layer == Layers.Wall) {
            gameObject.SetActive(false);
        }
    }
}
