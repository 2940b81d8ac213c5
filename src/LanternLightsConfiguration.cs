/*
 * Drives the lantern's lights from its health. The configuration light is a disabled template:
 * after Awake or a validation, Update copies its settings onto the driven lights and scales their
 * range by the health percentage. Damage first flashes the lights, or at zero health switches on
 * the body point light and the off emission material, then applies the same range update. Both
 * start methods stop running coroutines first, so the latest call wins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Represents the light intensity of the lantern according to its life value.
/// Register to OnLifeChanged to change its light intensity.
/// </summary> 
[ExecuteInEditMode]
[RequireComponent(typeof(Light))]
public class LanternLightsConfiguration : MonoBehaviour
{
    [Header("Animations")]
    [SerializeField]
    private float m_onDamageTakenAnimationDuration = 1f;
    [SerializeField]
    private Color m_onDamageTakenFinalColor = Color.cyan;
    [SerializeField]
    private Color m_onDamageTakenFlashColor = new Color(255, 126, 126);
    /// <summary>
    /// The lights that Update, TurnOnLights, TurnOffLights and both coroutines act on.
    /// </summary>
    private ICollection<Light> m_lights;

    [Header("Lanterne")]
    [SerializeField]
    private Lantern m_lantern = null;

    [Header("Body")]
    [SerializeField]
    private MeshRenderer m_bodyEmissionMeshRenderer = null;
    [SerializeField]
    private Material m_bodyEmissionOnMaterial = null;
    [SerializeField]
    private Material m_bodyEmissionOffMaterial = null;

    [Header("Lights")]
    [SerializeField]
    private Light m_configurationLight = null;
    [SerializeField]
    private Light m_bodyPointLight = null;
    [SerializeField]
    private Light m_windowsLight = null;
    /// <summary>
    /// Windows light color at Awake, restored after each damage flash.
    /// </summary>
    private Color m_defaultWindowsLightColor;
    private float m_previousRange;
    private bool m_updateOnNextFrame;

    private void Awake()
    {
        m_lights = new List<Light>();
        foreach (var light in GetComponentsInChildren<Light>())
        {
            // Only lights enabled at Awake are driven; the body point light is kept apart as the
            // death indicator, and the configuration light as the template.
            if (light.enabled && light != m_bodyPointLight && light != m_configurationLight)
            {
                m_lights.Add(light);
            }
        }
        // Starts in the lit state: emission material on, body point light off until health reaches
        // zero.
        m_bodyEmissionMeshRenderer.material = m_bodyEmissionOnMaterial;
        m_configurationLight.enabled = false;
        m_bodyPointLight.enabled = false;
        m_previousRange = m_configurationLight.range;
        m_defaultWindowsLightColor = m_windowsLight.color;
        // Makes the first Update copy the template onto the driven lights.
        m_updateOnNextFrame = true;
    }

    private void Update()
    {
        if (m_updateOnNextFrame) {
            // Rebuilt with the same filter as Awake when the list is missing.
            if (m_lights == null) {
                m_lights = new List<Light>();
                foreach (var light in GetComponentsInChildren<Light>())
                {
                    if (light.enabled && light != m_bodyPointLight && light != m_configurationLight)
                    {
                        m_lights.Add(light);
                    }
                }
            }

            if (m_lights != null) {
                foreach (var light in m_lights)
                {
                    // Copied on every flagged Update, so the template's current settings reach all
                    // driven lights.
                    light.color = m_configurationLight.color;
                    light.type = m_configurationLight.type;
                    light.spotAngle = m_configurationLight.spotAngle;
                    light.range = m_configurationLight.range;
                    light.intensity = m_configurationLight.intensity;
                    light.shadows = m_configurationLight.shadows;
                    light.cullingMask = m_configurationLight.cullingMask;
                    light.renderMode = m_configurationLight.renderMode;
                }
            }

            // The range copied above is then replaced by the template range scaled by health.
            StartOnNewPercentageLifeLightCoroutine(m_lantern.PercentageHealth);
            m_updateOnNextFrame = false;
        }
    }

    public void StartOnDamageTakenLightCoroutine(float lanternPercentageHealth)
    {
        StopAllCoroutines();
        StartCoroutine(OnDamageTakenLightCoroutine(lanternPercentageHealth));
    }

    public void StartOnNewPercentageLifeLightCoroutine(float lanternPercentageHealth)
    {
        StopAllCoroutines();
        StartCoroutine(OnNewPercentageLifeLight(lanternPercentageHealth));
    }

    public void TurnOnLights()
    {
        foreach (Light light in m_lights)
        {
            light.enabled = true;
        }
    }

    public void TurnOffLights()
    {
        foreach (Light light in m_lights)
        {
            light.enabled = false;
        }
    }

    private IEnumerator OnDamageTakenLightCoroutine(float lanternPercentageHealth)
    {
        // At zero health there is no flash; the dead look is set instead.
        if (lanternPercentageHealth > 0f)
        {
            // damage flash effect
            if (m_lights != null) {
                foreach (Light light in m_lights)
                {
                    light.color = m_onDamageTakenFlashColor;
                }
                m_windowsLight.color = m_onDamageTakenFlashColor;
            }
            // The flash lasts 0.06 s; the driven lights regain the template color in
            // OnNewPercentageLifeLight, not here.
            yield return new WaitForSeconds(0.06f);
            m_windowsLight.color = m_defaultWindowsLightColor;
        }
        else
        {
            m_bodyPointLight.enabled = true;
            m_bodyEmissionMeshRenderer.material = m_bodyEmissionOffMaterial;
        }

        // Started on this component, so a later StopAllCoroutines halts this nested run too.
        yield return StartCoroutine(OnNewPercentageLifeLight(lanternPercentageHealth));
    }

    private IEnumerator OnNewPercentageLifeLight(float lanternPercentageHealth)
    {
        // A template range of 10 with 0.4 gives 4 for every driven light, and 0 gives 0.
        float newRange = m_configurationLight.range * lanternPercentageHealth;

        if (m_lights != null) {
            foreach (Light light in m_lights)
            {
                light.range = newRange;
                light.color = m_configurationLight.color;
            }
        }
        // death flash effect
        if (lanternPercentageHealth == 0f)
        {
            // The windows light keeps this flash color at zero health, since nothing in this
            // method restores it.
            m_windowsLight.color = m_onDamageTakenFlashColor;
        }
        // All changes are applied before this single yield, so they take effect in the frame the
        // coroutine starts.
        yield return null;
    }

    private void OnValidate()
    {
        // Inspector edits to this component make the next Update re-copy the template.
        m_updateOnNextFrame = true;
    }
}
