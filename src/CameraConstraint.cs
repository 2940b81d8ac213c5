/*
 * While a collider whose parents carry a PositionLock stays inside this trigger, compares its
 * bounds with an inner collider on the X and Z axes and locks or unlocks each axis.
 */
using UnityEngine;

public class CameraConstraint : MonoBehaviour
{
    [SerializeField]
    Collider m_innerCollider;

    private void OnTriggerStay(Collider collider)
    {
        PositionLock positionLock = collider.GetComponentInParent<PositionLock>();

        if (positionLock != null) {
            // The axis is locked when the collider's minimum edge falls outside the inner
            // collider's range. Otherwise the minimum edge is inside the range, the else condition
            // holds, and the axis is unlocked.
            if (collider.bounds.min.x < m_innerCollider.bounds.min.x || collider.bounds.min.x > m_innerCollider.bounds.max.x) {
                positionLock.LockX();
            }
            else if (collider.bounds.max.x >= m_innerCollider.bounds.min.x || collider.bounds.min.x <= m_innerCollider.bounds.max.x) {
                positionLock.UnlockX();
            }

            if (collider.bounds.min.z < m_innerCollider.bounds.min.z || collider.bounds.min.z > m_innerCollider.bounds.max.z) {
                positionLock.LockZ();
            }
            else if (collider.bounds.max.z >= m_innerCollider.bounds.min.z || collider.bounds.min.z <= m_innerCollider.bounds.max.z) {
                positionLock.UnlockZ();
            }
        }
    }
}
