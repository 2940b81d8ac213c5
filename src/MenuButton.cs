/*
 * Gives a menu button hover feedback: Awake stores the child text's starting color, pointer enter
 * swaps in the hover color and plays the hover clip through AudioUtility, and pointer exit puts
 * the stored color back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [field: SerializeField]
    private AudioSource m_audioSource;

    [field: SerializeField]
    private AudioClip m_onHoverAudioClip;

    [SerializeField]
    private Color32 m_textHoverColor;
    private Color32 m_textDefaultColor;

    private void Awake()
    {
        m_textDefaultColor = GetComponentInChildren<TextMeshPro>().color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponentInChildren<TextMeshPro>().color = m_textHoverColor;
        AudioUtility.Instance.PlayClip(m_audioSource, m_onHoverAudioClip, null, -1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponentInChildren<TextMeshPro>().color = m_textDefaultColor;
    }
}
