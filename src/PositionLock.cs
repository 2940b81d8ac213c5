/*
 * Sets which world axes a PositionConstraint drives. Y is always included, and the two flags
 * record the other axis's lock so each call can write the whole mask at once.
 */
using UnityEngine;
using UnityEngine.Animations;


public class PositionLock : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The flags start false, and nothing here sets the constraint's axes until one of these
    /// methods is called.
    /// </summary>
    [SerializeField]
    private PositionConstraint m_positionConstraint;
    private bool m_xLocked;
    private bool m_zLocked;


    #endregion


    #region Public functions

    public void LockX()
    {
        // Example: if Z is already locked, locking X leaves only Y driven; otherwise Y and Z stay
        // driven.
        if (m_zLocked)
            m_positionConstraint.translationAxis = Axis.Y;

        else
            m_positionConstraint.translationAxis = Axis.Y | Axis.Z;

        m_xLocked = true;
    }

    public void LockZ()
    {
        if (m_xLocked)
            m_positionConstraint.translationAxis = Axis.Y;

        else
            m_positionConstraint.translationAxis = Axis.Y | Axis.X;

        m_zLocked = true;
    }

    public void UnlockX()
    {
        // Unlocking adds X back, but Z returns only if it is not locked, so an earlier LockZ
        // survives.
        if (m_zLocked)
            m_positionConstraint.translationAxis = Axis.Y | Axis.X;

        else
            m_positionConstraint.translationAxis = Axis.Y | Axis.X | Axis.Z;

        m_xLocked = false;
    }

    public void UnlockZ()
    {
        if (m_xLocked)
            m_positionConstraint.translationAxis = Axis.Y | Axis.Z;

        else
            m_positionConstraint.translationAxis = Axis.Y | Axis.X | Axis.Z;
        
        m_zLocked = false;
    }


    #endregion
}
