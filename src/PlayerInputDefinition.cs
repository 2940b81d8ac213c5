/*
 * Builds the Input Manager axis and button names for one player by appending its id, so id 2 reads
 * "Horizontal2", "Fire2" and so on. The names are filled in Awake, and the movement, crossbow and
 * lantern components read them only later, outside Awake.
 */
using UnityEngine;

public class PlayerInputDefinition : MonoBehaviour
{
    [SerializeField, Header("Player Identifier"), Tooltip("The ID of the player to define which input to use (1-2)")]
    public int m_playerId = 1;

    [HideInInspector] public string m_inputMovementHorizontal;
    [HideInInspector] public string m_inputMovementVertical;
    [HideInInspector] public string m_inputRotationHorizontal;
    [HideInInspector] public string m_inputRotationVertical;

    [HideInInspector] public string m_fireButton;
    [HideInInspector] public string m_actionButton;

    private void Awake()
    {
        m_inputMovementHorizontal = "Horizontal" + m_playerId;
        m_inputMovementVertical = "Vertical" + m_playerId;

        m_inputRotationHorizontal = "RotationHorizontal" + m_playerId;
        m_inputRotationVertical = "RotationVertical" + m_playerId;

        m_fireButton = "Fire" + m_playerId;
        m_actionButton = "Action" + m_playerId;
    }
}
