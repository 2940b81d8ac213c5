/*
 * Sizes the lantern's protected area, made of the CoffeeFilterGenerator shapes on its children.
 * The inspector values are the full-health dimensions. OnValidate flags a regeneration at those
 * sizes on the next Update, in edit mode too, while UpdateColliders regenerates the shapes scaled
 * by the lantern's health percentage. TurnOnColliders and TurnOffColliders toggle the colliders
 * cached in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Represents the lantern global collider which delimits the protected area of the lantern.
/// Register to OnLifeChanged to change its collider area according to the current life value.
/// </summary>
[ExecuteInEditMode]
public class LanternCollidersConfiguration : MonoBehaviour
{
    [Tooltip("The width of the coffee filter foot.")]
    [SerializeField]
    private float m_footWidth = 0.6f;
    [Tooltip("The length of the coffee filter body.")]
    [SerializeField]
    private float m_bodyLength = 8f;
    [Tooltip("The width of the coffee filter head.")]
    [SerializeField]
    private float m_headWidth = 6f;
    [Tooltip("The slopes of the left half of the coffee filter head.")]
    [SerializeField]
    private float[] m_leftHalfHeadSlopes = new float[1];

    private bool m_mustUpdate;
    private ICollection<CoffeeFilterGenerator> m_coffeeFilterGenerators;
    private ICollection<Collider> m_colliders;

    private void Awake()
    {
        m_coffeeFilterGenerators = GetComponentsInChildren<CoffeeFilterGenerator>();
        // One entry per generator, taken from the generator's own object; the later generator
        // lookups in Update do not refresh this list.
        m_colliders = m_coffeeFilterGenerators
            .ToList()
            .ConvertAll(cofeeFilter => cofeeFilter.GetComponent<Collider>());
        m_mustUpdate = true;
    }

    private void Update()
    {
        if (m_mustUpdate)
        {
            m_coffeeFilterGenerators = GetComponentsInChildren<CoffeeFilterGenerator>();
            foreach (CoffeeFilterGenerator coffeFilterGenerator in m_coffeeFilterGenerators)
            {
                coffeFilterGenerator.BodyLength = m_bodyLength;
                coffeFilterGenerator.FootWidth = m_footWidth;
                coffeFilterGenerator.HeadWidth = m_headWidth;
                // Slopes are set only here, so UpdateColliders keeps whatever slopes were last
                // applied and never scales them.
                coffeFilterGenerator.LeftHalfHeadSlopes = m_leftHalfHeadSlopes;
                coffeFilterGenerator.Generate();
            }
            m_mustUpdate = false;
        }
    }

    public void TurnOnColliders()
    {
        foreach(Collider collider in m_colliders)
        {
            collider.enabled = true;
        }
    }

    public void TurnOffColliders()
    {
        foreach (Collider collider in m_colliders)
        {
            collider.enabled = false;
        }
    }

    private void OnValidate()
    {
        m_mustUpdate = true;
    }

    public void UpdateColliders(float lanternPercentageHealth)
    {
        foreach (CoffeeFilterGenerator coffeFilterGenerator in m_coffeeFilterGenerators)
        {
            // Each dimension scales linearly; 0.5 with the defaults gives body 4, foot 0.3 and
            // head 3.
            coffeFilterGenerator.BodyLength = lanternPercentageHealth * m_bodyLength;
            coffeFilterGenerator.FootWidth = lanternPercentageHealth * m_footWidth;
            coffeFilterGenerator.HeadWidth = lanternPercentageHealth * m_headWidth;
            coffeFilterGenerator.Generate();
        }
    }
}
