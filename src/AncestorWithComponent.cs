/*
 * On Awake, walks up the transform hierarchy from this object, itself included, to the nearest
 * object that has a T component, and exposes that object through Instance; Instance stays null if
 * the root is passed without a match.
 */
using UnityEngine;

public class AncestorWithComponent<T> : MonoBehaviour
{
    private GameObject m_instance;
    public GameObject Instance => m_instance;

    private void Awake()
    {
        var parent = gameObject;
        while (parent != null && !parent.TryGetComponent(out T _))
        {
            parent = parent.transform.parent != null ? parent.transform.parent.gameObject : null;
        }
        if (parent == null) {
            Debug.LogError($"No ancestor of this game object with {typeof(T)} component was found.");
            return;
        }
        m_instance = parent;
    }
    
}
