/*
 * Shrinks the dreamer's spot light to a point while a lantern interaction area overlaps it, widens
 * it back when the area leaves, and wakes the dreamer once the shrink completes. Awake hooks a
 * TriggerDelegate onto the configured collider, so that collider's enter and exit callbacks reach
 * this component. Each event stops any running animation and starts its own coroutine. Both
 * coroutines share m_animationAdvancement, which is mirrored at each restart so the spot angle
 * continues from where the interrupted animation stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public class DreamerLanternInteractions : MonoBehaviour
{
    [SerializeField]
    private Color m_onDeactivationLightColor;

    [SerializeField]
    private float m_onDropLanternEventAnimationDuration = 4f;

    [SerializeField]
    private Collider m_interactionAreaCollider = null;

    private Light m_light;
    private Dreamer m_dreamer;

    private Color m_initialLightColor;
    private float m_initialLightSpotAngle;
    /// <summary>
    /// Progress of the running animation from 0 to 1; each coroutine reads it at start to resume
    /// partway through.
    /// </summary>
    private float m_animationAdvancement;

    /// <summary>
    /// Resolves spot light of the dreamer and registers to the interaction area trigger events.
    /// </summary>
    private void Awake()
    {
        m_light = GetComponentInChildren<Light>();
        m_dreamer = GetComponent<Dreamer>();
        m_initialLightColor = m_light.color;
        m_initialLightSpotAngle = m_light.spotAngle;
        m_animationAdvancement = 0f;

        if (m_interactionAreaCollider != null)
        {
            // The delegate component is added at runtime to the collider's own object, so trigger
            // events raised on that object are forwarded to the handlers below.
            TriggerDelegate triggerDelegate = m_interactionAreaCollider.gameObject.AddComponent(typeof(TriggerDelegate)) as TriggerDelegate;
            triggerDelegate.AddOnTriggerEnterDelegate(OnTriggerEnter);
            triggerDelegate.AddOnTriggerExitDelegate(OnTriggerExit);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer.Equals(Layers.LanternInteractionArea))
        {
            OnLanternEnterEvent();
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer.Equals(Layers.LanternInteractionArea))
        {
            OnLanternExitEvent();
        }
    }

    private void OnLanternEnterEvent()
    {
        // Stopping first keeps a single animation writing the spot angle; the interrupted progress
        // stays in m_animationAdvancement for the new coroutine to mirror.
        StopAllCoroutines();
        StartCoroutine(OnLanternEnterCoroutine());
        m_dreamer.IsInteractingWithLantern = true;
    }

    private void OnLanternExitEvent()
    {
        StopAllCoroutines();
        StartCoroutine(OnLanternExitCoroutine());
        m_dreamer.IsInteractingWithLantern = false;
    }

    /// <summary>
    /// Handles when the dreamer awake.
    /// </summary>
    private void OnDreamerAwake()
    {
        if (Lantern.Instance != null && Lantern.Instance.LastHolder != null)
        {
            Player player = Lantern.Instance.LastHolder.GetComponent<Player>();
            // remove nightmares protection from lantern and self deactivate.
            m_dreamer.PlayerDeactivate(player);
        }
    }

    private IEnumerator OnLanternEnterCoroutine()
    {
        // Mirroring keeps the angle continuous. If exit had reached 0.3 (angle at 0.3 of the
        // initial), enter resumes at 0.7 and ends 0.3 × 4 = 1.2 s later with the default duration.
        // It starts at Lerp(initial, 0, 0.7), which is the same angle.
        m_animationAdvancement = m_animationAdvancement == 0 ? 0 : 1f - m_animationAdvancement;
        float animationToGrayEnd = Time.time + (1f - m_animationAdvancement) * m_onDropLanternEventAnimationDuration;
        m_light.color = m_onDeactivationLightColor;

        while (m_animationAdvancement < 1f)
        {
            // Progress is derived from the remaining time rather than accumulated, and the clamp
            // makes it exactly 1 once the end time passes.
            m_animationAdvancement = Mathf.Clamp(1f - (animationToGrayEnd - Time.time) / m_onDropLanternEventAnimationDuration, 0f, 1f);
            m_light.spotAngle = Mathf.Lerp(m_initialLightSpotAngle, 0f, m_animationAdvancement);
            yield return new WaitForFixedUpdate();
        }

        // Reached only when the loop has finished; an exit event stops this coroutine earlier
        // through StopAllCoroutines, so the dreamer is not woken.
        if (m_animationAdvancement == 1f)
        {
            OnDreamerAwake();
        }
    }

    private IEnumerator OnLanternExitCoroutine()
    {
        // When the enter animation had completed, progress stays 1 and the loop body is skipped.
        // Otherwise it is mirrored as on enter; a fresh 0 also becomes 1.
        m_animationAdvancement = m_animationAdvancement == 1 ? 1f : 1f - m_animationAdvancement;
        float animationToGrayEnd = Time.time + (1f - m_animationAdvancement) * m_onDropLanternEventAnimationDuration;
        m_light.color = m_initialLightColor;

        while (m_animationAdvancement < 1f)
        {
            m_animationAdvancement = Mathf.Clamp(1f - (animationToGrayEnd - Time.time) / m_onDropLanternEventAnimationDuration, 0f, 1f);
            m_light.spotAngle = Mathf.Lerp(0f, m_initialLightSpotAngle, m_animationAdvancement);
            yield return new WaitForFixedUpdate();
        }
    }
}
