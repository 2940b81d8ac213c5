using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TimeToLive : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The time in second this object lives before being automatically removed.
    /// </summary>
    [SerializeField]
    [Tooltip("The time in second this object lives before being automatically deactivated.")]
    private float m_timeToLive = 1.5f;

    /// <summary>
    /// If the owning GameObject should rather be deactivated than destroyed.
    /// </summary>
    [SerializeField]
    [Tooltip("If the owning GameObject should rather be deactivated than destroyed.")]
    private bool m_deactivate = true;

    /// <summary>
    /// Indicates if the end of the TimeToLive is reached.
    /// </summary>
    private bool m_isTimeElapsed = false;

    /// <summary>
    /// The running wait coroutine.
    /// </summary>
    private Coroutine m_waitCoroutine;


    #endregion


    #region Public functions

    /// <summary>
    /// Reset the amount of time to live for this object.
    /// </summary>
    public void Reset()
    {
        // Reset also reactivates the object, so pooled objects can be reused through this call.
        gameObject.SetActive(true);

        m_isTimeElapsed = false;

        // Any earlier countdown is stopped so a restarted object does not vanish on an old
        // deadline.
        if (m_waitCoroutine != null)
            StopCoroutine(m_waitCoroutine);

        m_waitCoroutine = StartCoroutine(Wait());
    }


    #endregion


    #region Private utilities

    /// <summary>
    /// Waits for TimeToLive to pass then destroys or deactivates the owning GameObject.
    /// </summary>
    private IEnumerator Wait()
    {
        // The wait is skipped if the time is already marked as elapsed.
        if (!m_isTimeElapsed)
			yield return new WaitForSeconds (m_timeToLive);

        m_isTimeElapsed = true;

        OnTimeElapsed();
    }

    /// <summary>
    /// Destroys or deactivates the owning GameObject.
    /// </summary>
    private void OnTimeElapsed()
    {
        // Deactivating keeps the object for pool reuse, while destroying it removes it for good.
        if (m_deactivate)
            gameObject.SetActive(false);

        else
            Destroy(gameObject);
    }


    #endregion
}
