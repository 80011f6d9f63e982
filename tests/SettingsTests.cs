/*
 * Drives UISettings against the live camera, character animations and audio mixer. The panel is
 * built with only an FOV slider, and each setter is called directly. Results are read back from
 * FPSCameraController, CharacterAnimations, the AudioController data and the mixer's exposed
 * parameters.
 */
using FPS;
using FPS.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E5: the settings panel joined to the camera, the character animations and the audio data.</summary>
    public class SettingsTests : EngineTest
    {
        [Fact]
        public void SettingsSetTheFieldOfViewTheAnimationSwitchesAndTheVolumesInDecibels()
        {
            LoadLevel();
            var mixer = (AudioMixer)Get(AudioController.Instance, "m_AudioMixer");
            var panel = Root("Settings");
            var settings = Add<UISettings>(panel, ("m_SliderFOV", Add<Slider>(Child(panel, "FOV"))));

            settings._SetFieldOfView(90f);
            EngineHost.Step();
            Assert.Equal(90f, FPSCameraController.Instance.Camera.fieldOfView);
            // The panel is activated only after the FOV is set. The slider then holds a 60 to 120
            // range and the current value of 90.
            panel.SetActive(true);
            Assert.Equal((60f, 120f, 90f), (settings.m_SliderFOV.minValue, settings.m_SliderFOV.maxValue, settings.m_SliderFOV.value));

            settings._SetHeadBobbingEnabled(false);
            settings._SetHeadTiltEnabled(false);
            settings._SetWeaponSwayEnabled(false);
            var animations = FPSCharacterController.Instance.CharacterAnimations;
            // Each switch changes only its own flag, so weapon look stays on until its own setter
            // is called.
            Assert.Equal((false, false, false, true),
                (animations.m_CameraBobbingEnabled, animations.m_CameraTiltingEnabled, animations.m_WeaponBobbingEnabled, animations.m_WeaponLookEnabled));
            settings._SetWeaponLookEnabled(false);
            Assert.False(animations.m_WeaponLookEnabled);

            settings._SetMusicVolume(0.5f);
            // The stored SFX volume of 1.5 is clamped to 1. In the mixer, a volume of 0.5 maps to
            // -40 dB and 1 maps to 0 dB.
            settings._SetSFXVolume(1.5f);
            mixer.GetFloat("MusicVolume", out float music);
            mixer.GetFloat("SFXVolume", out float sfx);
            Assert.Equal((0.5f, 1f), (AudioController.Instance.Data.MusicVolume, AudioController.Instance.Data.SFXVolume));
            Assert.Equal((-40f, 0f), (music, sfx));
            AssertNoExceptions();
        }
    }
}
