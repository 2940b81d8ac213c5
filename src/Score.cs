/*
 * Keeps a running point total: increments add to it, a negative amount lowers it, and reset sets
 * it to 0.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    [SerializeField]
    private int m_scorePoints;

    public int ScorePoints { get { return m_scorePoints; } }

    public void IncrementScorePoints(int scorePoints)
    {
        m_scorePoints += scorePoints;
    }

    public void ResetScorePoints()
    {
        m_scorePoints = 0;
    }
}
