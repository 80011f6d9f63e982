/*
 * Checks three visual toggles bound to input. They are the night-vision light with its image
 * effect and sounds, stepped pixelation on both cameras, and the T key flipping the filter mode of
 * textures loaded under Textures.
 */
using FPS;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E10: night vision, pixelation and the texture filter toggle.</summary>
    public class VisualTests : EngineTest
    {
        [Fact]
        public void NightVisionTogglesTheLightFadingInTheImageEffectAndItsSounds()
        {
            var on = AudioClip.Create("on", 1f);
            var off = AudioClip.Create("off", 1f);
            LoadLevel();
            // The night-vision object is parented to the player camera, starts with its effect
            // disabled and has its light off after the first step.
            var cameraObject = Root("NightVision");
            cameraObject.transform.SetParent(FPSCameraController.Instance.Camera.transform, false);
            cameraObject.AddComponent<Camera>();
            var effect = cameraObject.AddComponent<NightVisionImageEffect>();
            effect.enabled = false;
            var light = cameraObject.AddComponent<Light>();
            var source = cameraObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            Add<NightVision>(cameraObject, ("m_Light", light), ("m_LightIntensity", 2f), ("m_LightRange", 30f),
                ("m_NightVisionImageEffect", effect), ("m_AudioSource", source), ("m_ActivateClip", on), ("m_DeactivateClip", off));
            cameraObject.SetActive(true);
            EngineHost.Step();
            Assert.False(light.enabled);

            Press("NightVision");
            // Switching on enables light and effect together, plays the activate clip and sets the
            // range at once, while the intensity rises over time.
            Assert.True(light.enabled && effect.enabled && source.isPlaying);
            Assert.Same(on, source.clip);
            Assert.Equal(30f, light.range);
            float early = light.intensity;
            EngineHost.Run(3f);
            // Just after switching on, the intensity is still near zero; three seconds later it is
            // close to the configured 2.
            Assert.InRange(early, 0.01f, 0.2f);
            Assert.InRange(light.intensity, 1.8f, 2f);

            Press("NightVision");
            Assert.False(light.enabled || effect.enabled);
            Assert.Same(off, source.clip);
            // Switching off cuts the light and the effect at once and plays the deactivate clip.
            Assert.True(source.isPlaying);
            AssertNoExceptions();
        }

        [Fact]
        public void PeriodAndCommaStepThePixelationOfBothCamerasWithWrapAround()
        {
            LoadLevel();
            var camera = FPSCameraController.Instance.Camera.GetComponent<PixelBoy>();
            var weaponCamera = FPSCameraController.Instance.WeaponCamera.GetComponent<PixelBoy>();

            // The first comma lands on 10, and the period from 10 wraps to 0, so 10 is the top of
            // the range; from 1, comma steps down to 0. After every press both cameras hold the
            // same value.
            Press(KeyCode.Comma);
            Assert.Equal((10, 10), (camera.Pixelation, weaponCamera.Pixelation));
            Press(KeyCode.Period);
            Assert.Equal((0, 0), (camera.Pixelation, weaponCamera.Pixelation));
            Press(KeyCode.Period);
            Assert.Equal((1, 1), (camera.Pixelation, weaponCamera.Pixelation));
            Press(KeyCode.Comma);
            Assert.Equal((0, 0), (camera.Pixelation, weaponCamera.Pixelation));
            AssertNoExceptions();
        }

        [Fact]
        public void TTogglesEveryTextureUnderTexturesBetweenPointAndBilinear()
        {
            var wall = new Texture { name = "Wall" };
            var floor = new Texture { name = "Floor", filterMode = FilterMode.Point };
            var sky = new Texture { name = "Sky" };
            EngineHost.AddResource("Textures", wall);
            EngineHost.AddResource("Textures/Floors", floor);
            EngineHost.AddResource("Skies", sky);
            var root = Root();
            root.AddComponent<GameSettings>();
            root.SetActive(true);

            // Each texture flips its own mode: wall goes to Point, while floor, which started on
            // Point, goes to Bilinear. Sky is loaded under Skies and ends on Bilinear. A second
            // press flips wall and floor back.
            Press(KeyCode.T);
            Assert.Equal((FilterMode.Point, FilterMode.Bilinear, FilterMode.Bilinear), (wall.filterMode, floor.filterMode, sky.filterMode));
            Press(KeyCode.T);
            Assert.Equal((FilterMode.Bilinear, FilterMode.Point), (wall.filterMode, floor.filterMode));
            AssertNoExceptions();
        }
    }
}
