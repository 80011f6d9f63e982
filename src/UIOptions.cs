/*
 * Declares three UI Toolkit sliders for bobbing and tilt options, and caches the character
 * controller singleton in Awake.
 */
using FPS;
using UnityEngine;
using UnityEngine.UIElements;

public class UIOptions : MonoBehaviour
{
    private FPSCharacterController m_FPSCharacterController;

    public Slider m_CameraBobbingSlider;
    public Slider m_WeaponBobbingSlider;
    public Slider m_CameraTiltSlider;

    private void Awake()
    {
        m_FPSCharacterController = FPSCharacterController.Instance;
    }

    private void OnEnable()
    {

    }

    private void Update()
    {

    }
}
