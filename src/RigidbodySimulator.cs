using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class RigidbodySimulator : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The transform of the owning GameObject to coerce.
    /// </summary>
    [SerializeField]
    private Transform m_inputTransform;

    /// <summary>
    /// The capsule collider of the transform to coerce, used to compute the capsule collider attached to the owning GameObject.
    /// </summary>
    [SerializeField]
    private CapsuleCollider m_inputCapsuleCollider;

    /// <summary>
    /// The capsule collider to coerce, attached to the owning GameObject.
    /// </summary>
    private CapsuleCollider m_capsuleCollider;

    /// <summary>
    /// The rigidbody of the owning GameObject.
    /// </summary>    
    private Rigidbody m_rigidbody;


    #endregion


    #region Unity callbacks

    /// <summary>
    /// Instantiate a CapsuleCollider and adapt it from the dimensions of the concerned object.
    /// </summary>
    private void Start()
    {
        // The simulator body sits one unit above the followed transform; the same offset is
        // removed when the pose is copied back.
        transform.position = m_inputTransform.position + Vector3.up;
        transform.rotation = m_inputTransform.rotation;

        // The capsule is copied from the input at Start, so later changes to the input capsule are
        // not followed.
        m_capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
        m_capsuleCollider.center = m_inputCapsuleCollider.center;
        m_capsuleCollider.radius = m_inputCapsuleCollider.radius;
        m_capsuleCollider.height = m_inputCapsuleCollider.height;

        m_rigidbody = GetComponent<Rigidbody>();

        StartCoroutine(OnFixedUpdate());
    }


    #endregion


    #region Coroutines

    /// <summary>
    /// Manage the position and the rotation of the coerced object.
    /// </summary>
    private IEnumerator OnFixedUpdate()
    {
        while (true)
        {
            if (m_inputTransform.gameObject.activeInHierarchy)
            {
                // Velocities are cleared each cycle so the body never keeps momentum from its own
                // simulation; it only moves through physics contacts.
                m_rigidbody.velocity = Vector3.zero;
                m_rigidbody.angularVelocity = Vector3.zero;

                yield return new WaitForFixedUpdate();

                // After the physics step the resolved pose is written back to the input, minus the
                // one-unit offset.
                m_inputTransform.SetPositionAndRotation(transform.position - Vector3.up , transform.rotation);
            }

            yield return new WaitForEndOfFrame();
        }
    }


    #endregion

    private void FixedUpdate()
    {
        if (m_inputTransform.gameObject.activeInHierarchy) {
            // The input must have a ManualFixedUpdate method, and it runs before this body is
            // placed at its pose.
            m_inputTransform.SendMessage ("ManualFixedUpdate");

            transform.SetPositionAndRotation(m_inputTransform.position + Vector3.up, m_inputTransform.rotation);
        }
    }
}
