/*
 * Toggles night vision on the NightVision input action. Each press flips the state, enables or
 * disables the light and the image effect to match, and plays the activate or deactivate clip. It
 * also resets the light to intensity 0, so Update fades the light in toward the configured
 * intensity while active.
 */
using QUARILOR.InputSystem;
using UnityEngine;

public class NightVision : MonoBehaviour
{
    [SerializeField] private Light m_Light;

    [SerializeField] private float m_LightRange = 10;
    [SerializeField] private float m_LightIntensity = 1;


    [SerializeField]
    private NightVisionImageEffect m_NightVisionImageEffect;

    [SerializeField]
    private AudioSource m_AudioSource;

    [SerializeField]
    private AudioClip m_ActivateClip;

    [SerializeField]
    private AudioClip m_DeactivateClip;


    private bool m_IsActive;
    private float m_LightTargetIntensity;


    private void Awake()
    {
        // Starts dark, so the first press turns night vision on.
        m_Light.enabled = false;
        
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
    }

    private void OnDisable()
    {
        InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
       
    }

    private void InputController_ButtonPressedEvent(InputInfo inputInfo)
    {
        if (inputInfo.InputActionType == InputActionType.NightVision)
        {
            m_IsActive = !m_IsActive;

            m_Light.enabled = m_IsActive;
            // Reset on both toggles; when turning off, the light is disabled anyway and Update
            // stops fading it.
            m_Light.intensity = 0;

            m_LightTargetIntensity = m_IsActive ? m_LightIntensity : 0;

            m_NightVisionImageEffect.enabled = m_IsActive;

            m_AudioSource.clip = m_IsActive ? m_ActivateClip : m_DeactivateClip;
            m_AudioSource.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsActive)
        {
            m_Light.range = m_LightRange;
            // The Lerp factor is deltaTime, so each frame closes that fraction of the gap: about
            // 1.7% at 60 fps, nearing the target without quite reaching it.
            m_Light.intensity = Mathf.Lerp(m_Light.intensity, m_LightTargetIntensity, Time.deltaTime);
        }
    }
}
