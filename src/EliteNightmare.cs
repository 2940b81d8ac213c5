/*
 * Lets this nightmare pass through walls in front of it. Each frame, a forward ray up to
 * m_perceptionDistance can hit an object tagged Obstacles with a non-zero BoxCollider. Such a wall
 * has its BoxCollider and NavMeshObstacle disabled, is recorded, and the time is stamped. Once
 * enableWallTime seconds pass with no new wall disabled, every recorded wall gets both components
 * re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class EliteNightmare : MonoBehaviour
{
    #region Variables
    Transform target;
    NavMeshAgent agent;
    public int m_perceptionDistance = 10;
    RaycastHit m_hit;
    public int enableWallTime = 3;
    List<GameObject> m_gameObjectCarve = new List<GameObject>();
    float m_lastWallDisableTime;
    #endregion

    // Use this for initialization
    void Start()
    {
        target = GameObject.Find("PeasantGirl").transform;
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out m_hit, m_perceptionDistance))
        {
            GameObject wall = m_hit.collider.gameObject;
            if (wall != null && wall.tag == "Obstacles" && wall.GetComponent<BoxCollider>() != null && wall.GetComponent<BoxCollider>().size != Vector3.zero)
            {
                m_gameObjectCarve.Add(wall);
                wall.GetComponent<BoxCollider>().enabled = false;
                wall.GetComponent<NavMeshObstacle>().enabled = false;

                m_lastWallDisableTime = Time.time;
            }
        }

        // Checked every frame, so each new hit pushes the re-enable time back; a last disable at
        // 10 s with 3 re-enables walls from just after 13 s.
        if (m_lastWallDisableTime + enableWallTime < Time.time)
        {
            foreach (GameObject gameObject in m_gameObjectCarve)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                gameObject.GetComponent<NavMeshObstacle>().enabled = true;
            }
        }
    }
}
