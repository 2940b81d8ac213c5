/*
 * Lets an enemy deal its Damage to what it touches, at most once per m_attackDelay seconds. While
 * the lantern is carried, touching the player's interaction area damages the Player found as its
 * ancestor and plays an attack sound. Otherwise, touching the lantern's interaction area damages
 * the lantern and removes the enemy.
 */
using UnityEngine;

[RequireComponent(typeof(Damage)), RequireComponent(typeof(AudioSource)), RequireComponent(typeof(Collider))]
public class NightmareAttack : MonoBehaviour
{
    [SerializeField]
    private float m_attackDelay = 0.4f;
    [SerializeField, Tooltip("The audio sources to play when the nightmare attacks.")]
    AudioClip[] m_onAttackAudioClips;

    private Nightmare m_nightmare;
    private Damage m_damage;
    AudioSource m_audioSource;
    private float m_lastAttackTime;

    private void Start()
    {
        m_nightmare = GetComponent<Nightmare>();
        m_damage = GetComponent<Damage>();
        m_audioSource = GetComponent<AudioSource>();
        m_lastAttackTime = 0;
    }

    private void OnTriggerStay(Collider collider)
    {
        // m_lastAttackTime starts at 0, so with the default delay the first attack can happen once
        // Time.time passes 0.4 s.
        if (m_lastAttackTime + m_attackDelay < Time.time) {
            if (Lantern.Instance.IsBeingCarried) {
                if (collider.gameObject.layer.Equals(Layers.PlayerInteractionArea)) {
                    // The interaction area's AncestorWithComponent<Player> gives the nearest
                    // object carrying Player, and that object's Health takes the hit.
                    collider.gameObject.GetComponent<AncestorWithComponent<Player>>().Instance.GetComponent<Health>().TakeDamage(m_damage);
                    m_lastAttackTime = Time.time;
                    AudioUtility.Instance.PlayRandomClip(
                        source: m_audioSource,
                        clips: m_onAttackAudioClips
                    );
                }
            } else if (collider.gameObject.layer.Equals(Layers.LanternInteractionArea)) {
                Lantern.Instance.GetComponent<Health>().TakeDamage(m_damage);
                Destroy(this.gameObject);
                // Played standalone because the creature's own AudioSource is destroyed with it.
                AudioUtility.Instance.PlayRandomClipStandalone(m_onAttackAudioClips);
            }
        }
    }
}
