using UnityEngine;


public class RaycastUtility
{
    #region Public functions

    /// <summary>
    /// Gets the closest point of collision of a Ray with a specified layer.
    /// </summary>
    /// <returns>The corresponding point of the hit; otherwise Vector3.zero if the ray missed any Collider.</returns>
    /// <param name="position">Position of the Ray.</param>
    /// <param name="direction">Direction of the Ray.</param>
    /// <param name="distance">Max length of the ray.</param>
    /// <param name="layer">The layer to hit.</param>
    public static Vector3 ClosestHitPointWithLayer(Vector3 position, Vector3 direction, float distance, int layer)
    {
        // RaycastAll gives hits in no set order, so the closest one on the layer is searched by
        // hand.
        RaycastHit[] hits = Physics.RaycastAll(position, direction, distance);

        if (hits.Length > 0)
        {
            float closestDistance = Mathf.Infinity;
            RaycastHit closestHit = new RaycastHit
            {
                distance = Mathf.Infinity
            };

            foreach (RaycastHit hit in hits)
                if (hit.distance < closestDistance && hit.collider.gameObject.layer == layer)
                {
                    closestHit = hit;
                    closestDistance = hit.distance;
                }

            // A miss and a hit exactly at the origin both give Vector3.zero, so callers cannot
            // tell them apart.
            if (closestHit.distance == Mathf.Infinity)
                return Vector3.zero;

            return closestHit.point;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Gets the closest point of collision of a Ray with a specified layer.
    /// </summary>
    /// <returns>True if the Ray intersects with any Collider on the specified layer; otherwise, false.</returns>
    /// <param name="position">Position of the Ray.</param>
    /// <param name="direction">Direction of the Ray.</param>
    /// <param name="distance">Max length of the ray.</param>
    /// <param name="layer">The layer to hit.</param>
    public static bool HasAnyHitPointWithLayer(Vector3 position, Vector3 direction, float distance, int layer)
    {
        RaycastHit[] hits = Physics.RaycastAll(position, direction, distance);

        if (hits.Length > 0)
        {
            float closestDistance = Mathf.Infinity;

            // Any hit on the layer returns true at once, since the first match is always closer
            // than infinity.
            foreach (RaycastHit hit in hits)
                if (hit.distance < closestDistance && hit.collider.gameObject.layer == layer)
                {
                    return true;
                }
        }

        return false;
    }


    #endregion
}
