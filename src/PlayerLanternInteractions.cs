/*
 * Lets the player pick up and put down the lantern with the action button. Update only fires
 * animator triggers; the carry state changes in GrabLanternEvent and DropLanternEvent, which
 * animation events call and which forward to Lantern.Instance. Trigger enter and exit on the
 * lantern interaction layer track whether the lantern is in reach.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(PlayerInputDefinition))]
public class PlayerLanternInteractions : MonoBehaviour
{
    [SerializeField]
    private Transform m_playerLanternHold;

    public Transform PlayerLanternHold { get { return m_playerLanternHold; } }

    public bool IsCarryingLantern { get { return m_isCarryingLantern; } }


    private Player m_player;
    private Animator m_animator;
    private PlayerInputDefinition m_inputDefinition;
    private Lantern m_lantern;
    private bool m_isCarryingLantern;
    private bool m_isLanternInRange;

    private void Start()
    {
        m_inputDefinition = GetComponent<PlayerInputDefinition>();
        m_animator = GetComponent<Animator>();
        m_lantern = Lantern.Instance;
        m_isCarryingLantern = false;
    }

    private void Update()
    {
        if (Input.GetButtonDown(m_inputDefinition.m_actionButton))
        {
            if (m_isCarryingLantern)
            {
                m_animator.SetTrigger("DropLantern");
            }
            else if (m_isLanternInRange && m_lantern.IsAlive && !m_lantern.IsBeingCarried)
            {
                m_lantern.PlayerInteractionsContext = this;
                m_animator.SetTrigger("GrabLantern");
            }
        }
    }

    // To be called in animation event
    public void GrabLanternEvent()
    {
        m_isCarryingLantern = true;
        m_lantern.OnGrabLanternEvent();
    }

    // To be called in animation event
    public void DropLanternEvent()
    {
        m_isCarryingLantern = false;
        // Clearing the range flag means the player must re-enter the interaction area before
        // grabbing again.
        m_isLanternInRange = false;
        m_lantern.OnDropLanternEvent();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (!m_isLanternInRange)
        {
            if (collider.gameObject.layer.Equals(Layers.LanternInteractionArea))
            {
                m_isLanternInRange = true;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (m_isLanternInRange)
        {
            if (collider.gameObject.layer.Equals(Layers.LanternInteractionArea))
            {
                m_isLanternInRange = false;
            }
        }
    }
}
