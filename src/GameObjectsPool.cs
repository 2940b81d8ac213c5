using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A fixed ring of inactive clones, reused in order rather than grown on demand.
/// </summary>
public class GameObjectsPool : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The amount of object in the queue.
    /// </summary>
    [SerializeField]
    private int m_size = 10;

    /// <summary>
    /// The prototype to instantiate.
    /// </summary>
    [SerializeField]
    private GameObject m_prototype;

    /// <summary>
    /// The container of all instantiated prototypes.
    /// </summary>
    [SerializeField]
    private GameObject m_container;

    /// <summary>
    /// The pool of instantiated prototypes.
    /// </summary>
    private List<GameObject> m_pool;

    /// <summary>
    /// The index of the next prototype to access.
    /// </summary>
    private int m_nextIdx;


    #endregion


    #region Unity callbacks


    /// <summary>
    /// Init.
    /// </summary>
    private void Awake()
    {
        // Every clone is made up front in Awake, so m_size and the prototype must be set before
        // the object awakes.
        m_nextIdx = 0;
        m_pool = new List<GameObject>();

        for (int i = 0; i < m_size; i++)
        {
            GameObject gameObject = Instantiate(
                m_prototype,
                Vector3.zero,
                Quaternion.identity,
                m_container.transform
            );

            gameObject.SetActive(false);
            m_pool.Add(gameObject);
        }
    }


    #endregion


    #region Public functions

    /// <summary>
    /// Gets the next prototype to use.
    /// </summary>
    /// <returns>The next prototype.</returns>
    /// <param name="transform">A transform whose position and rotation is to be used for the new prototype.</param>
    public GameObject GetNext(Transform transform)
    {
        return GetNext(transform.position, transform.rotation);
    }

    /// <summary>
    /// Gets the next prototype to use.
    /// </summary>
    /// <returns>The next prototype.</returns>
    /// <param name="position">To set the position of the prototype.</param>
    /// <param name="rotation">To set the rotation of the prototype.</param>
    public GameObject GetNext(Vector3 position, Quaternion rotation)
    {
        GameObject gameObject = m_pool[m_nextIdx];

        gameObject.transform.position = position;
        gameObject.transform.rotation = rotation;

        // The index wraps around, so once all m_size objects are taken, the oldest one is handed
        // out again even if it is still in use; with m_size 3 the order is 0, 1, 2, 0.
        m_nextIdx = (m_nextIdx + 1) % m_size;

        // Activation happens after the move, so the object is enabled already at its new position.
        gameObject.SetActive(true);
        return gameObject;
    }


    #endregion
}
