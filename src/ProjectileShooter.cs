/*
 * Fires projectiles taken from a pool. StartShooting fires at once if the manual delay has passed,
 * and starts a coroutine that keeps firing every m_autoFireDelay seconds until StopShooting. The
 * Damage component names this object as the dealer and is handed to each projectile.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(Damage)), RequireComponent(typeof(AudioSource))]
public class ProjectileShooter : MonoBehaviour
{
    [Header("Configuration")]
    [SerializeField]
    int m_shootingSpeed = 60;
    [SerializeField]
    float m_autoFireDelay = 0.28f;
    [SerializeField]
    float m_manualFireDelay = 0.12f;

    [Header("Projectile")]
    [SerializeField]
    Transform m_spawnTransform;

    [Header("Projectiles")]
    [SerializeField]
    GameObjectsPool m_projectilesPool;

    [Header("Sound")]
    [SerializeField]
    AudioSource m_audioSource;

    [System.NonSerialized]
    public Damage Damage;

    float m_lastFireTime = 0f;
    bool m_isShooting = false;

    private void Awake()
    {
        this.Damage = GetComponent<Damage>();
        this.Damage.DamageDealer = gameObject;
    }

    public void Fire()
    {
        var projectileWrapper = m_projectilesPool.GetNext(m_spawnTransform);
        Projectile projectile = projectileWrapper.GetComponent<Projectile>();

        projectileWrapper.SetActive(true);
        projectile.Fire(m_spawnTransform, m_shootingSpeed, this);

        m_audioSource.clip = projectile.FireAudioClip;
        m_audioSource.Play();
    }

    public void StartShooting()
    {
        // A call sooner than m_manualFireDelay after the last manual shot skips the immediate
        // shot. For example, with 0.12 s, a call at 1.00 after a shot at 0.95 does not fire.
        // Auto-fire shots do not update this time.
        if (Time.time > m_lastFireTime + m_manualFireDelay) {
            Fire();
            m_lastFireTime = Time.time;
        }

        // The flag stops a second coroutine from starting, and the first automatic shot comes
        // m_autoFireDelay after the start.
        if (!m_isShooting) {
            m_isShooting = true;
            StartCoroutine(AutoFireCoroutine());
        }
    }

    public void StopShooting()
    {
        // This stops every coroutine on this component, not only auto-fire.
        StopAllCoroutines();
        m_isShooting = false;
    }

    IEnumerator AutoFireCoroutine()
    {
        while (true) {
            yield return new WaitForSeconds(m_autoFireDelay);
            Fire();
        }
    }
}
