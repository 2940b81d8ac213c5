/*
 * Holds the lantern's health reactions and its carry state. Health callbacks registered in Awake
 * refresh the debug text, forward the health percentage to the light and collider components, and
 * play a clip; death instead moves the lantern to a fixed height and rotation. Grabbing attaches
 * the lantern to the holder's hold transform through the ParentConstraint and turns lights,
 * colliders and collisions off. Dropping reverses this and places the lantern beside the holder.
 * PlayerInteractionsContext must point at the player before either runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Animations;

/// <summary>
/// Represents the lantern of Victor
/// Handles:
///     * Interaction with nightmares
///     * Life
/// </summary>
[RequireComponent(typeof(Health), typeof(LanternCollidersConfiguration), typeof(LanternCollidersNightmaresManualTrigger), typeof(ParentConstraint))]
public class Lantern : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField]
    private AudioClip m_onHitAudioClip;
    [SerializeField]
    private AudioClip m_onHealAudioClip;
    [SerializeField]
    private AudioClip m_onDeathAudioClip;
    [SerializeField]
    private AudioSource m_audioSource;

    [Header("Debug")]
    [SerializeField]
    [Tooltip("The text describing the state of the lantern")]
    private Text m_lanternHealthGUIText = null;

    private Health m_health;
    private LanternLightsConfiguration m_lanternLightsConfiguration;
    private LanternCollidersConfiguration m_lanternCollidersConfiguration;
    private LanternCollidersNightmaresManualTrigger m_lanternCollidersManualTrigger;
    private ParentConstraint m_parentConstraint;
    private ICollection<Nightmare> m_collidingNightmares;
    private bool m_isBeingCarried = false;
    private static Lantern m_instance;

    public bool IsBeingCarried
    {
        get
        {
            return m_isBeingCarried;
        }
    }

    /// <summary>
    /// Reads the Health component on every access rather than using the cached m_health.
    /// </summary>
    public bool IsAlive
    {
        get
        {
            return GetComponent<Health>().IsAlive;
        }
    }

    public float PercentageHealth
    {
        get
        {
            return GetComponent<Health>().PercentageHealth;
        }
    }

    [NonSerialized]
    public GameObject LastHolder;
    [NonSerialized]
    public PlayerLanternInteractions PlayerInteractionsContext = null;

    public static Lantern Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Resolve dependencies and register to the OnDamageTaken event.
    /// </summary>
    private void Awake()
    {
        // Overwritten by each Lantern that wakes, so with several lanterns Instance refers to the
        // last one.
        m_instance = this;
        m_health = GetComponent<Health>();
        m_lanternCollidersConfiguration = GetComponent<LanternCollidersConfiguration>();
        m_lanternLightsConfiguration = GetComponent<LanternLightsConfiguration>();
        m_lanternCollidersManualTrigger = GetComponent<LanternCollidersNightmaresManualTrigger>();
        m_parentConstraint = GetComponent<ParentConstraint>();

        m_health.AddOnDamageTakenDelegate(OnDamageTaken);
        m_health.AddOnHealDelegate(OnHeal);
        m_health.AddOnDeathDelegate(OnDeath);

        UpdateLanternHealthDisplay();
    }

    /// <summary>
    /// Triggers light and colliders initial configuration.
    /// </summary>
    private void Start()
    {
        // Deferred to Start so the light and collider components have already run their Awake and
        // cached their lights and generators.
        m_lanternLightsConfiguration.StartOnNewPercentageLifeLightCoroutine(m_health.PercentageHealth);
        m_lanternCollidersConfiguration.UpdateColliders(m_health.PercentageHealth);
    }

    /// <summary>
    /// Updates lantern lights and colliders when the lantern takes damage.
    /// </summary>
    /// <param name="damage">The damage taken by the lantern.</param>
    private void OnDamageTaken(Damage damage)
    {
        UpdateLanternHealthDisplay();
        // The damage variant flashes before settling on the new range, whereas OnHeal goes
        // straight to the new range.
        m_lanternLightsConfiguration.StartOnDamageTakenLightCoroutine(m_health.PercentageHealth);
        m_lanternCollidersConfiguration.UpdateColliders(m_health.PercentageHealth);
        AudioUtility.Instance.PlayClip(m_audioSource, m_onHitAudioClip);
    }

    /// <summary>
    /// Updates lantern lights and colliders when the lantern is healed.
    /// </summary>
    /// <param name="healPoints">Heal points received by the lantern.</param>
    private void OnHeal(int healPoints)
    {
        UpdateLanternHealthDisplay();
        m_lanternLightsConfiguration.StartOnNewPercentageLifeLightCoroutine(m_health.PercentageHealth);
        m_lanternCollidersConfiguration.UpdateColliders(m_health.PercentageHealth);
        AudioUtility.Instance.PlayClip(m_audioSource, m_onHealAudioClip);
    }

    private void OnDeath(Damage damage)
    {
        Quaternion noHealthRotation = Quaternion.Euler(90, 120, 0);
        // Keeps the current x and z and sets height 0.5 along with the fixed rotation above.
        Vector3 noHealthPosition = new Vector3(transform.position.x, 0.5f, transform.position.z);
        transform.SetPositionAndRotation(noHealthPosition, noHealthRotation);
        AudioUtility.Instance.PlayClip(m_audioSource, m_onHitAudioClip);
        AudioUtility.Instance.PlayClipStandalone(m_onDeathAudioClip);
    }

    public void OnGrabLanternEvent()
    {
        ConstraintSource parentSource = new ConstraintSource();
        // The hold transform is added as a constraint source with full weight 1, so the carried
        // lantern follows it.
        parentSource.sourceTransform = PlayerInteractionsContext.PlayerLanternHold;
        parentSource.weight = 1;
        m_parentConstraint.AddSource(parentSource);
        m_parentConstraint.constraintActive = true;

        LastHolder = PlayerInteractionsContext.gameObject;
        // The first child Rigidbody stops taking part in collisions while the lantern is attached.
        gameObject.GetComponentInChildren<Rigidbody>().detectCollisions = false;
        transform.rotation = Quaternion.identity;
        m_lanternLightsConfiguration.TurnOffLights();
        m_lanternCollidersConfiguration.TurnOffColliders();
        m_isBeingCarried = true;
        // Nightmares recorded as having entered the lantern colliders get a manual exit for the
        // spot light layer, and the record is cleared.
        m_lanternCollidersManualTrigger.ManualTriggerExit();
    }

    public void OnDropLanternEvent()
    {
        // Removes the source at index 0, which is the one OnGrabLanternEvent added when it is the
        // only source.
        m_parentConstraint.RemoveSource(0);
        m_parentConstraint.constraintActive = false;

        Vector3 dropPosition = ResolveOnDropLanternPosition();
        // Height is fixed at 0.25 whatever the player's height, so a resolved (1, 1, 3) becomes
        // (1, 0.25, 3).
        dropPosition.y = 0.25f;
        transform.parent = null;
        transform.position = dropPosition;
        transform.rotation = Quaternion.identity;
        gameObject.GetComponentInChildren<Rigidbody>().detectCollisions = true;
        m_lanternLightsConfiguration.TurnOnLights();
        m_lanternCollidersConfiguration.TurnOnColliders();
        m_isBeingCarried = false;
    }

    public Vector3 ResolveOnDropLanternPosition()
    {
        Vector3 playerPosition = PlayerInteractionsContext.gameObject.transform.position;
        // Uses the lantern's own left direction, a unit vector, so the drop point lies one unit
        // from the player.
        Vector3 raycastDirection = -transform.right;
        float raycastLength = 1.5f;

        // if the player is in front of a wall, set the drop position behind him
        RaycastHit hit;
        // The mask keeps only the Wall layer. With the player at (2, 1, 3) and left (-1, 0, 0), no
        // wall within 1.5 units gives (1, 1, 3), and a wall gives (3, 1, 3).
        if (Physics.Raycast(playerPosition, raycastDirection, out hit, raycastLength, 1 << Layers.Wall))
        {
            return playerPosition - raycastDirection;
        }
        else
        {
            return playerPosition + raycastDirection;
        }
    }

    /// <summary>
    /// Updates the lantern health text display.
    /// </summary>
    public void UpdateLanternHealthDisplay()
    {
        if (m_lanternHealthGUIText != null)
        {
            m_lanternHealthGUIText.text = "Lantern health : " + m_health.HealthPoints;
        }
    }
}
