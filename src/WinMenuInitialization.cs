/*
 * Fills the win screen from PersistentData: one score line per stored score, and the elapsed game
 * time as minutes and seconds.
 */
using TMPro;
using UnityEngine;

public class WinMenuInitialization : MonoBehaviour
{
    [SerializeField]
    private GameObject m_playerScoreLinesContainer;
    [SerializeField]
    private GameObject m_playerScoreLinePrefab;
    [SerializeField]
    private TextMeshPro m_gameTimerValueText;

    private void Start()
    {
        // Without stored scores no lines are made, but the timer is still filled.
        if (PersistentData.ScoresPoints != null)
        {
            int i = 1;
            foreach(int playerScore in PersistentData.ScoresPoints)
            {
                GameObject newScoreLine = Instantiate(m_playerScoreLinePrefab, m_playerScoreLinesContainer.transform);
                newScoreLine.name = "Player" + i + "ScoreLine";
                TextMeshPro scoreValue = newScoreLine.transform.Find("ScoreValue").GetComponent<TextMeshPro>();
                scoreValue.text = playerScore.ToString();

                RectTransform newScoreLineRectTransform = newScoreLine.GetComponent<RectTransform>();
                // Each line sits 12 units below the previous one: the first at 0, the third at
                // -24.
                newScoreLineRectTransform.anchoredPosition = Vector3.zero - (i - 1) * 12 * Vector3.up;
                i++;
            }
        }
        // Seconds are truncated, then each part zero-padded to two digits: 125.7 gives 2 and 5,
        // shown as "02:05"; 100 minutes or more show three digits.
        int timer = (int)PersistentData.InGameTime;
        int minutes = timer / 60;
        int seconds = timer % 60;
        string minutesString = minutes < 10 ? "0" + minutes : minutes + "";
        string secondsString = seconds < 10 ? "0" + seconds : seconds + "";
        m_gameTimerValueText.text = minutesString + ":" + secondsString;
    }
}
