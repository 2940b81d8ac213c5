using UnityEngine;


public class Timer : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The time at the last reset operation.
    /// </summary>
    private float m_resetTime;

    /// <summary>
    /// The actual time since the last reset.
    /// </summary>
    private float m_time;


    #endregion


    #region Public accessors

    /// <summary>
    /// Gets the actual timer time.
    /// </summary>
    /// <value>The actual timer time.</value>
    public float Time
    {
        // Scaled game time since the last reset, so pauses through timeScale slow it too.
        get { return UnityEngine.Time.time - m_resetTime; }
    }


    #endregion


    #region Public functions

    /// <summary>
    /// Resets actual time to 0.
    /// </summary>
    public void Reset()
    {
        m_resetTime = UnityEngine.Time.time;
    }
    #endregion
}
