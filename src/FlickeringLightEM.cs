/*
 * Flickers a renderer's emission through DynamicGI. Update eases the current intensity toward a
 * target each frame and runs a cycle: wait a random delay; then, for a random duration, pick new
 * random targets at short random intervals; then return to the default intensity and roll the next
 * delay and duration. The base colour is read once in Start from the chosen material's emission
 * colour.
 */
using UnityEngine;

public class FlickeringLightEM : MonoBehaviour
{
    public Color m_DefaultColor;

    public Color m_Color = Color.white;

    private float m_Intensity = 1;
    private float m_TargetIntensity = -10;

    [SerializeField]
    [Min(0)]
    private int m_MaterialIndex = 0;

    public Renderer m_Renderer;

    public float m_IntensityMin = 1;
    public float m_IntensityMax = 1;

    public float m_FlickerDurationMin = 1;
    public float m_FlickerDurationMax = 1;

    public float m_FlickerSpeedMin = 0.05f;
    public float m_FlickerSpeedMax = 0.2f;

    public float m_DelayMin;
    public float m_DelayMax;

    public float t_Delay;
    public float t_FlickerDuration;
    private float t_Flicker;

    public bool m_IsFlickering = false;
    public bool m_Invert;

    void Start()
    {
        // auto get materials for editing
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<MeshRenderer>();
        }

        m_DefaultColor = m_Renderer.materials[m_MaterialIndex].GetColor("_EmissionColor");
        m_Color = m_DefaultColor;

        SetEmissive(GetDefaultIntensity());
    }

    float GetDefaultIntensity()
    {
        if (m_Invert)
        {
            return 0;
        }

        return m_IntensityMax;
    }

    void SetEmissive(float intensity)
    {
        DynamicGI.SetEmissive(m_Renderer, m_Color * intensity);
    }

    void Update()
    {
        // The blend factor is 20 × deltaTime, which Lerp clamps to 1; at 60 fps each frame closes
        // about a third of the gap.
        m_Intensity = Mathf.Lerp(m_Intensity, m_TargetIntensity, Mathf.Min(20 * Time.deltaTime));

        SetEmissive(m_Intensity);

         if (t_Delay > 0)
        {
            t_Delay = Mathf.MoveTowards(t_Delay, 0, Time.deltaTime);
        }
        else if (t_FlickerDuration > 0)
        {
            t_FlickerDuration = Mathf.MoveTowards(t_FlickerDuration, 0, Time.deltaTime);

            // t_Flicker counts down to the next target change; at 0 a new interval and a new
            // target are picked.
            if (t_Flicker == 0)
            {
                t_Flicker = Random.Range(m_FlickerSpeedMin, m_FlickerSpeedMax);

                // A target below IntensityMin is followed by one in [IntensityMin, IntensityMax];
                // otherwise the next target can be anything from 0 to IntensityMax.
                if (m_TargetIntensity < m_IntensityMin)
                {
                    m_TargetIntensity = Random.Range(m_IntensityMin, m_IntensityMax);
                }
                else
                {
                    m_TargetIntensity = Random.Range(0, m_IntensityMax);
                }

            }
            else
            {
                t_Flicker = Mathf.MoveTowards(t_Flicker, 0, Time.deltaTime);
            }
        }
        else
        {
             // End of a flicker cycle: roll the next duration and delay, and settle to the default
             // intensity, which is 0 when inverted.
             t_FlickerDuration = Random.Range(m_FlickerDurationMin, m_FlickerDurationMax);

             t_Delay = Random.Range(m_DelayMin, m_DelayMax);

            m_TargetIntensity = GetDefaultIntensity();
        }
    }
}
