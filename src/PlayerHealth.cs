/*
 * Player-specific reactions layered on the Health hooks. A hit forces a carried lantern down and
 * the crossbow into hand, plays a random hurt clip, refreshes the optional debug text and blinks
 * the renderers for m_recoveryTime seconds. Death stops running coroutines, plays a death clip
 * whose callback deactivates the player, and fires the Die animation trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : Health
{
    [Header("Configuration"), SerializeField, Tooltip("How many seconds the player should be inviscible after being hit.")]
    private float m_recoveryTime = 0.1f;

    [Header("Animation"), SerializeField]
    private Animator m_animator;

    [Header("Audio"), SerializeField, Tooltip("The audio sources to play when a hit is taken")]
    private AudioSource m_audioSource;
    [field: SerializeField, Tooltip("The audio sources to play when a hit is taken")]
    private AudioClip[] m_onDamageTakenAudioClips;
    [field: SerializeField, Tooltip("The audio sources to play when the player die")]
    private AudioClip[] m_onDeathAudioClips;

    [Header("Debug")]
    [SerializeField]
    private Text m_healthText;

    private float m_lastDamageTakenTime;

    private void Awake()
    {
        m_lastDamageTakenTime = Time.time;
        UpdateHealthPointsDisplay();
    }

    protected override void OnDamageTaken(Damage damage)
    {
        PlayerLanternInteractions playerLanternInteractions = gameObject.GetComponent<PlayerLanternInteractions>();

        // The drop and grab animation events are called directly and the carry flag cleared, so
        // the lantern leaves the player at once instead of waiting for the drop animation.
        if (playerLanternInteractions.IsCarryingLantern)
        {
            playerLanternInteractions.DropLanternEvent();
            gameObject.GetComponent<PlayerCrossbowInteractions>().GrabCrossbowEvent();
            gameObject.GetComponent<Animator>().SetBool("IsCarryingLantern", false);
            gameObject.GetComponent<Animator>().SetTrigger("FastDrop");
            
        }

        AudioUtility.Instance.PlayRandomClip(m_audioSource, m_onDamageTakenAudioClips, null, 0f);

        UpdateHealthPointsDisplay();
        StartCoroutine(Blink(m_recoveryTime));
    }

    private IEnumerator Blink(float duration)
    {
        float endTime = Time.time + duration;
        // Each loop hides and then shows the renderers for duration/6 each, so one cycle takes a
        // third of the duration: 0.1 seconds gives about 0.017 s per half, roughly three cycles,
        // ending with renderers shown.
        float delay = duration / 3 / 2;
        while (Time.time < endTime)
        {
            FadeOut();
            yield return new WaitForSeconds(delay);
            FadeIn();
            yield return new WaitForSeconds(delay);
        }
    }

    protected override void OnDeath(Damage damage)
    {
        // The killing hit runs OnDamageTaken first, so this stops the blink that hit just started.
        StopAllCoroutines();
        AudioUtility.Instance.PlayRandomClip(m_audioSource, m_onDeathAudioClips, () =>
        {
            gameObject.SetActive(false);
        }, -1f);
        m_animator.SetTrigger("Die");
    }

    private void FadeIn()
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = true;
        }
    }

    private void FadeOut()
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = false;
        }
    }

    private void UpdateHealthPointsDisplay()
    {
        if (m_healthText != null)
        {
            m_healthText.text = "Player health : " + HealthPoints;
        }
    }
}
