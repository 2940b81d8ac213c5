using UnityEngine;
/// <summary>
/// Use to have quick access of Lantern instance inside the scene
/// </summary>
public class LanternSingleton : MonoBehaviour
{
    /// <summary>
    /// Holds the last object to wake, independent of Lantern.Instance.
    /// </summary>
    private static GameObject m_instance;

    public static GameObject Instance
    {
        get
        {
            return m_instance;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        m_instance = gameObject;
	}
}
