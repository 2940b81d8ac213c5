/*
 * Drives crossbow firing from the player's fire button and moves the crossbow model between hand
 * and back holds. Firing starts on press and stops on release, but only while the animator reports
 * the player neither busy nor carrying the lantern; animation events reparent the crossbow.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(PlayerInputDefinition))]
[RequireComponent(typeof(ProjectileShooter))]
public class PlayerCrossbowInteractions : MonoBehaviour
{
    [SerializeField]
    private Transform m_crossbow;
    [SerializeField]
    private Transform m_rightHandCrossbowHold;
    [SerializeField]
    private Transform m_backCrossbowHold;

    private Animator m_animator;
    private PlayerInputDefinition m_playerInputDefinition;
    private ProjectileShooter m_projectileShooter;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
        m_playerInputDefinition = GetComponent<PlayerInputDefinition>();
        m_projectileShooter = GetComponent<ProjectileShooter>();
    }

    private void Update()
    {
        // A release that happens while either flag is set is not seen here, so shooting can
        // continue until a later release or PutBackCrossbowEvent.
        if (!m_animator.GetBool("IsBusy") && !m_animator.GetBool("IsCarryingLantern"))
        {
            if (Input.GetButtonDown(m_playerInputDefinition.m_fireButton))
            {
                m_projectileShooter.StartShooting();
            }

            if (Input.GetButtonUp(m_playerInputDefinition.m_fireButton))
            {
                m_projectileShooter.StopShooting();
            }
        }
    }

    // To be called in animation event
    public void GrabCrossbowEvent()
    {
        // Reparenting and then zeroing local position and rotation snaps the crossbow exactly onto
        // the hold; PlayerHealth also calls this when a hit forces the lantern down.
        m_crossbow.parent = m_rightHandCrossbowHold;
        m_crossbow.localPosition = Vector3.zero;
        m_crossbow.localRotation = Quaternion.identity;
    }


    // To be called in animation event
    public void PutBackCrossbowEvent()
    {
        m_crossbow.parent = m_backCrossbowHold;
        m_crossbow.localPosition = Vector3.zero;
        m_crossbow.localRotation = Quaternion.identity;

        // Stop shooting just in case we left the button pressed
        m_projectileShooter.StopShooting();
    }
}
