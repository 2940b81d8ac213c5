/*
 * Colors this marker's material by the owning player's 1-based id, so id 2 takes the second color;
 * an id beyond the array leaves the material unchanged.
 */
using UnityEngine;

public class PlayerIndicator : MonoBehaviour
{
    [SerializeField, Tooltip("The gizmo color available for all the players.")]
    private Color[] m_playerIdentificatorColors;

    private void Awake()
    {
        PlayerInputDefinition playerInputDefinition = GetComponentInParent<PlayerInputDefinition>();
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        int playerId = playerInputDefinition.m_playerId;

        if (m_playerIdentificatorColors.Length >= playerId)
        {
            meshRenderer.material.color = m_playerIdentificatorColors[playerId - 1];
        }
    }
}
