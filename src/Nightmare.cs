/*
 * Handles an enemy's reaction to light and damage. It can be hurt only while a trigger on one of
 * its vulnerable layers overlaps it. Awake hooks OnDeath and OnDamageTaken into Health, and
 * trigger enter and exit keep a bit mask of overlapping vulnerable layers that sets
 * Health.IsVulnerable. On a hit while not stunned, a coroutine heals the damage back, pushes the
 * body over five physics steps through the NavMeshAgent, and then applies the damage again. On
 * death, the damage dealer's score gains this enemy's points, a sound plays on the shared default
 * source, and loot is spawned.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Health)), RequireComponent(typeof(Loot)), RequireComponent(typeof(Score)), RequireComponent(typeof(NightmareRoutine))]
public class Nightmare : MonoBehaviour
{
    [SerializeField, Tooltip("The audio sources to play when the nightamre takes damage.")]
    AudioClip[] m_onDamageTakenAudioClips;
    [SerializeField, Tooltip("The audio sources to play when the nightmare dies.")]
    AudioClip[] m_onDeathAudioClips;
    [SerializeField]
    bool m_isStunnable = true;
    [SerializeField, Tooltip("The layers where the nightmare is vulnerable.")]
    LayerMask m_vulnerableLayers;

    Health m_health;
    Loot m_loot;
    Score m_score;
    AudioSource m_audioSource;
    NavMeshAgent m_navMeshAgent;
    float m_spawnAnimationPeriod = 0.16f;
    bool m_isStunned = false;
    /// <summary>
    /// A bit mask of the vulnerable layers currently overlapping this enemy, with one bit per layer
    /// number.
    /// </summary>
    LayerMask m_vulnerableLayersInCollision;
    
    private void Awake()
    {
        m_health = GetComponent<Health>();
        m_score = GetComponent<Score>();
        m_loot = GetComponent<Loot>();
        m_audioSource = GetComponent<AudioSource>();
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_health.AddOnDeathDelegate(OnDeath);
        m_health.AddOnDamageTakenDelegate(OnDamageTaken);
    }

    private void OnDeath(Damage damage)
    {
        // For projectile hits this is the shooter's object, because a projectile passes on its
        // shooter's own Damage component.
        Score damageDealerScore = damage.gameObject.GetComponent<Score>();

        if (damageDealerScore != null) {
            damageDealerScore.IncrementScorePoints(m_score.ScorePoints);
        }
        AudioUtility.Instance.PlayRandomClipStandalone(m_onDeathAudioClips);
        // Destroy takes effect at the end of the frame, so the loot call after it still runs.
        Destroy(gameObject);
        m_loot.GenerateRandomCollectible();
    }

    private void OnDamageTaken(Damage damage)
    {
        if (m_health.IsVulnerable) {
            // The hit effect prefab comes from the projectile that carried the damage. It is
            // parented to this enemy and then offset by up to 0.8 units along world forward and
            // world up.
            var hitFX = Instantiate(damage.Vehicle.GetComponent<Projectile>().OnHitFX, transform);
            hitFX.GetComponent<TimeToLive>().Reset();

            float xOffset = Random.Range(-0.8f, 0.8f);
            float yOffset = Random.Range(-0.8f, 0.8f);
            hitFX.transform.position = transform.position + Vector3.forward * xOffset + Vector3.up * yOffset;

            // Only one knock-back runs at a time, so hits taken during a stun do not start
            // another.
            if (m_isStunnable && !m_isStunned) {
                StartCoroutine(StunOnDamageCoroutine(damage));
            }

            AudioUtility.Instance.PlayRandomClip(
                source: m_audioSource,
                clips: m_onDamageTakenAudioClips
            );
        }
    }

    IEnumerator StunOnDamageCoroutine(Damage damage)
    {
        m_isStunned = true;
        // Healing first cancels the hit, so the damage counts only after the knock-back ends.
        m_health.Heal(damage.DamagePoints);

        // The push points away from the projectile and totals three units. For example, a
        // projectile 1 unit west sends the enemy 3 units east, 0.6 per physics step.
        Vector3 destinationOffset = (gameObject.transform.position - damage.Vehicle.transform.position).normalized * 3;
        
        int ticks = 5;
        int remainingTicks = ticks;

        while (remainingTicks > 0) {
            // The agent is enabled only around each Move. NightmareRoutine checks enabled before
            // steering, so it stops chasing during the knock-back.
            m_navMeshAgent.enabled = true;
            m_navMeshAgent.Move(destinationOffset / ticks);
            m_navMeshAgent.enabled = false;
            remainingTicks--;
            yield return new WaitForFixedUpdate();
        }

        // Vulnerability is forced on so the delayed damage is not rejected if the light left
        // during the knock-back, then set back to whether a light still overlaps.
        m_health.IsVulnerable = true;
        m_health.TakeDamage(damage);
        m_health.IsVulnerable = m_vulnerableLayersInCollision > 0;
        m_navMeshAgent.enabled = true;
        m_isStunned = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Tests the bit for the collider's layer in the mask; for example, layer 9 tests 1 << 9 =
        // 512.
        if ((m_vulnerableLayers & (1 << collider.gameObject.layer)) != 0) {
            // Workaround to prevent spot light hitting through walls
            if (collider.gameObject.layer == Layers.LanternSpotLightsCollider) {
                var delta = Lantern.Instance.transform.position - transform.position;
                var distance = delta.magnitude;
                // Casts from this enemy toward the lantern over the full distance. A wall in
                // between means the light is blocked, so the overlap is ignored.
                var hasWallObstacle = RaycastUtility.HasAnyHitPointWithLayer(transform.position, delta, distance, Layers.Wall);

                if (hasWallObstacle) {
                    return;
                }
            }

            m_vulnerableLayersInCollision |= 1 << collider.gameObject.layer;

            if (m_vulnerableLayersInCollision > 0) {
                m_health.IsVulnerable = true;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        ManualTriggerExit(collider.gameObject.layer);
    }

    /// <summary>
    /// Can also be called directly with a layer number and clears that layer's bit as an exit
    /// would. Clearing the last bit turns vulnerability off.
    /// </summary>
    public void ManualTriggerExit(int layer)
    {
        if ((m_vulnerableLayers & (1 << layer)) != 0) {
            m_vulnerableLayersInCollision &= ~(1 << layer);

            if (m_vulnerableLayersInCollision == 0) {
                m_health.IsVulnerable = false;
            }
        }
    }
}
