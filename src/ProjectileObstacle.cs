/*
 * Deactivates its object once it starts moving away from the point given to SetObstacle, that is,
 * right after its closest approach. Each Update compares the current distance with the previous
 * one, and a zero point means no obstacle is set.
 */
using UnityEngine;

public class ProjectileObstacle : MonoBehaviour
{
    Vector3 m_obstacle = Vector3.zero;
    float m_distanceToObstacle = float.PositiveInfinity;

    private void Update()
    {
        var distance = Vector3.Distance(transform.position, m_obstacle);

        if (distance > m_distanceToObstacle) {
            enabled = false;
            gameObject.SetActive(false);
            m_obstacle = Vector3.zero;
        }

        // For example, distances of 5, 3 and then 4 over three frames deactivate the object on the
        // third frame.
        m_distanceToObstacle = m_obstacle == Vector3.zero ? float.PositiveInfinity : distance;
    }

    public void SetObstacle(Vector3 obstacle)
    {
        m_obstacle = obstacle;
        enabled = true;
    }
}
