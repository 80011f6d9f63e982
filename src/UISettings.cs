/*
 * Connects settings controls to the game. Each underscore-prefixed method takes a control's value
 * and writes it straight to the camera, character-animation or audio settings. OnEnable sets the
 * FOV slider's range from the camera's limits and its value from the current field of view.
 */
using FPS;
using UnityEngine;
using UnityEngine.UI;

public class UISettings : MonoBehaviour
{
    public Slider m_SliderFOV;
    public Toggle m_ToggleHeadBobbing;
    public Toggle m_ToggleHeadTilt;
    public Toggle m_ToggleWeaponSway;
    public Toggle m_ToggleWeaponLook;
    public Slider m_SliderMusicVolume;
    public Slider m_SliderSFXVolume;

    public void _SetFieldOfView(float value)
    {
        FPSCameraController.Instance.FieldOfView = value;
    }

    public void _SetHeadBobbingEnabled(bool value)
    {
        FPSCharacterController.Instance.CharacterAnimations.m_CameraBobbingEnabled = value;
    }

    public void _SetHeadTiltEnabled(bool value)
    {
        FPSCharacterController.Instance.CharacterAnimations.m_CameraTiltingEnabled = value;
    }

    public void _SetWeaponSwayEnabled(bool value)
    {
        // The weapon sway toggle drives the weapon bobbing flag.
        FPSCharacterController.Instance.CharacterAnimations.m_WeaponBobbingEnabled = value;
    }

    public void _SetWeaponLookEnabled(bool value)
    {
        FPSCharacterController.Instance.CharacterAnimations.m_WeaponLookEnabled = value;
    }

    public void _SetMusicVolume(float value)
    {
        FPS.Audio.AudioController.Instance.Data.MusicVolume = value;
    }

    public void _SetSFXVolume(float value)
    {
        FPS.Audio.AudioController.Instance.Data.SFXVolume = value;
    }

    private void OnEnable()
    {
        m_SliderFOV.minValue = FPSCameraController.FOV_MIN;
        m_SliderFOV.maxValue = FPSCameraController.FOV_MAX;

        // Range is set before value so that the current field of view is not clamped to the
        // slider's old limits.
        m_SliderFOV.value = FPSCameraController.Instance.FieldOfView;
    }



}
