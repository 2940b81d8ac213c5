using UnityEngine;


/// <summary>
/// Forwards this collider's trigger callbacks to registered listeners, so other objects can react
/// to a child trigger.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerDelegate : MonoBehaviour
{
    #region Types

    /// <summary>
    /// Base delegate for OnTriggerEnter event.
    /// </summary>
    public delegate void OnTriggerEnterDelegate(Collider collider);

    /// <summary>
    /// Base delegate for OnTriggerExit event.
    /// </summary>
    public delegate void OnTriggerExitDelegate(Collider collider);

    /// <summary>
    /// Base delegate  for OnTriggerStay event.
    /// </summary>
    public delegate void OnTriggerStayDelegate(Collider collider);


    #endregion


    #region Private variables

    /// <summary>
    /// The <c>OnTriggerEnterDelegate</c> instance to invoke.
    /// </summary>
    private OnTriggerEnterDelegate m_onTriggerEnterDelegate;

    /// <summary>
    /// The <c>OnTriggerExitDelegate</c> instance to invoke.
    /// </summary>
    private OnTriggerExitDelegate m_onTriggerExitDelegate;

    /// <summary>
    /// The <c>OnTriggerStayDelegate</c> instance to invoke.
    /// </summary>
    private OnTriggerStayDelegate m_onTriggerStayDelegate;


    #endregion


    #region Public functions

    /// <summary>
    /// Registers a new <c>OnTriggerEnterDelegate</c> delegate.
    /// </summary>
    /// <param name="onTriggerEnterDelegate">The delegate to register.</param>
    public void AddOnTriggerEnterDelegate(OnTriggerEnterDelegate onTriggerEnterDelegate)
    {
        // Listeners can only be added; none are removed, and adding the same one twice calls it
        // twice.
        m_onTriggerEnterDelegate += onTriggerEnterDelegate;
    }

    /// <summary>
    /// Registers a new <c>OnTriggerExitDelegate</c> delegate.
    /// </summary>
    /// <param name="onTriggerExitDelegate">The delegate to register.</param>
    public void AddOnTriggerExitDelegate(OnTriggerExitDelegate onTriggerExitDelegate)
    {
        m_onTriggerExitDelegate += onTriggerExitDelegate;
    }

    /// <summary>
    /// Registers a new <c>OnTriggerStayDelegate</c> delegate.
    /// </summary>
    /// <param name="onTriggerStayDelegate">The delegate to register.</param>
    public void AddOnTriggerStayDelegate(OnTriggerStayDelegate onTriggerStayDelegate)
    {
        m_onTriggerStayDelegate += onTriggerStayDelegate;
    }


    #endregion


    #region Unity callbacks

    /// <summary>
    /// Calls the m_onTriggerEnterDelegate delegate if it exists.
    /// </summary>
    /// <param name="collider">The other collider.</param>
    private void OnTriggerEnter(Collider collider)
    {
        // Nothing happens while no listener is registered.
        if (m_onTriggerEnterDelegate != null)
            m_onTriggerEnterDelegate.Invoke(collider);
    }

    /// <summary>
    /// Calls the m_onTriggerExitDelegate delegate if it exists.
    /// </summary>
    /// <param name="collider">The other collider.</param>
    private void OnTriggerExit(Collider collider)
    {
        if (m_onTriggerExitDelegate != null)
            m_onTriggerExitDelegate.Invoke(collider);
    }

    /// <summary>
    /// Calls the m_onTriggerStayDelegate delegate if it exists.
    /// </summary>
    /// <param name="collider">The collider being touched by this one.</param>
    private void OnTriggerStay(Collider collider)
    {
        if (m_onTriggerStayDelegate != null)
            m_onTriggerStayDelegate.Invoke(collider);
    }


    #endregion
}
