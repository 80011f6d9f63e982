/*
 * These tests check visual effects as the game gets them from PoolManager pools by key: impacts,
 * bullet-hole decals and damage popups. They also check components placed directly in the level:
 * the tiled texture animator, animation clip overrides, player hands, self-destroying objects, the
 * UI camera, and time-driven lights, generator and signs. Pooled tests register a prefab under the
 * key that the VFXController call or GetObject lookup uses. Each test then advances engine time
 * and checks state on the objects it finds.
 */
using System.Collections.Generic;
using FPS;
using FPS.VFX;
using QUARILOR.Pooling;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E11: the effects, as the game hands them out of their pools or places them in the level.</summary>
    public class EffectTests : EngineTest
    {
        /// <summary>
        /// Registers a prefab under the key that the effect code looks up. Only the pooled object's
        /// lifetime varies between tests.
        /// </summary>
        static void Pool(string key, GameObject prefab, float lifetime = 0f)
            => PoolManager.CreatePool(new PoolData(key, prefab, 2, true, lifetime));

        [Fact]
        public void ImpactRollsPlaysItsSoundAndLightsForItsLifetimeOnEachUse()
        {
            var prefab = Prefab("Impact");
            var source = prefab.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = AudioClip.Create("hit", 1f);
            Add<Impact>(prefab, ("m_AudioSource", source), ("m_Light", prefab.AddComponent<Light>()), ("m_LightLifetime", 0.5f));
            Pool("impact_metal", prefab);

            // A metal impact is drawn from the pool under impact_metal and placed at the given
            // rotation.
            VFXController.ShowImpactFX(SurfaceType.Metal, Vector3.one, Quaternion.Euler(0f, 90f, 0f));
            var first = Object.FindObjectOfType<Impact>();
            Assert.True(first.GetComponent<AudioSource>().isPlaying && first.GetComponent<Light>().enabled);
            Assert.Equal(90f, first.transform.eulerAngles.y, 3);
            // The light lifetime is 0.5, so the light is still on at 0.4 seconds and off by 0.6.
            EngineHost.Run(0.4f);
            Assert.True(first.GetComponent<Light>().enabled);
            EngineHost.Run(0.2f);
            Assert.False(first.GetComponent<Light>().enabled);

            // A second impact while the first is still out gives a second object, and the two get
            // different random rolls around z.
            VFXController.ShowImpactFX(SurfaceType.Metal, Vector3.one, Quaternion.Euler(0f, 90f, 0f));
            var rolls = new List<float>();
            foreach (var impact in Object.FindObjectsOfType<Impact>()) rolls.Add(impact.transform.eulerAngles.z);
            Assert.Equal(2, rolls.Count);
            Assert.NotEqual(rolls[0], rolls[1]);
            AssertNoExceptions();
        }

        [Fact]
        public void DecalHoldsThenFadesOverTheSecondHalfOfItsPoolLifetime()
        {
            var prefab = Prefab("BulletHole");
            var fade = prefab.AddComponent<ThreeEyedGames.Decal>();
            Add<FPS.Decal>(prefab, ("m_Decal", fade));
            // The pool lifetime of 2 seconds drives the decal's hold and fade timing below.
            Pool("bullet_hole", prefab, 2f);

            VFXController.ShowBullethole(SurfaceType.Default, Vector3.zero, Quaternion.identity, null);
            var decal = Object.FindObjectOfType<ThreeEyedGames.Decal>();
            // Fade holds at 1 for the first second. It then falls linearly over the second second,
            // to about 0.5 at 1.5 seconds and 0.2 at 1.8 seconds. By 2.1 seconds the pooled object
            // is deactivated.
            EngineHost.Run(0.9f);
            Assert.Equal(1f, decal.Fade);
            EngineHost.Run(0.6f);
            Assert.InRange(decal.Fade, 0.4f, 0.6f);
            EngineHost.Run(0.3f);
            Assert.InRange(decal.Fade, 0.05f, 0.25f);
            EngineHost.Run(0.3f);
            Assert.False(decal.gameObject.activeSelf);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(50, "<color='#fff'>30</color> <color='#f00'>15</color> <color='#00f'>15</color>")]
        [InlineData(0, "<color='#fff'>30</color> <color='#f00'>30</color>")]
        public void DamageInfoPopupShowsTheDamageAndDriftsUpFacingAwayFromTheCamera(int armor, string text)
        {
            var victim = Root("Victim");
            var fightLogic = Add<FightLogic>(victim, ("m_Data", Fighters.FightData(100, armor, 0.5f)));
            // The popup turns relative to the camera tagged MainCamera, placed at the origin.
            var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            cameraObject.AddComponent<Camera>();
            var prefab = Prefab("Popup");
            Add<DamageInfoPopup>(prefab, ("m_TextMesh", prefab.AddComponent<TextMesh>()));
            Pool("damage_info_popup", prefab);
            victim.SetActive(true);

            Assert.True(PoolManager.GetObject("damage_info_popup", new Vector3(0f, 0f, 5f), Quaternion.identity, out DamageInfoPopup popup));
            popup.Init(FightLogicHelper.Attack(fightLogic, new DamageData(30f)));
            Assert.Equal(text, popup.m_TextMesh.text);
            EngineHost.Run(0.5f);

            // Starting at y = 0, the popup has risen 1 unit after half a second. Its forward axis
            // points straight away from the camera.
            Assert.Equal(1f, popup.transform.position.y, 1);
            Vector3 away = (popup.transform.position - cameraObject.transform.position).normalized;
            Assert.True(Vector3.Dot(popup.transform.forward, away) > 0.999f);
            AssertNoExceptions();
        }

        /// <summary>
        /// Reads the material's main texture offset, which the animator moves to show each frame.
        /// </summary>
        static Vector2 Offset(Renderer renderer) => renderer.sharedMaterial.GetTextureOffset("_MainTex");

        /// <summary>
        /// A 2 x 2 sheet; frame width, height and last frame are the values the editor's OnValidate
        /// stores with the object.
        /// </summary>
        static (TiledTextureAnimator, Renderer) Animator(bool reverse, int loops)
        {
            var go = Root("Sheet");
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material();
            var animator = Add<TiledTextureAnimator>(go, ("m_Columns", 2), ("m_Rows", 2), ("m_FrameWidth", 0.5f), ("m_FrameHeight", 0.5f),
                ("m_FrameLast", 3), ("m_FramesPerSecond", 10f), ("m_Loops", loops), ("m_Reverse", reverse));
            go.SetActive(true);
            return (animator, renderer);
        }

        /// <summary>
        /// Turns an offset on the 2 by 2 sheet back into a frame index. Column is offset x times 2,
        /// row is offset y times 2, and the index is column plus 2 times row, giving 0 to 3.
        /// </summary>
        static int Frame(Vector2 offset) => Mathf.RoundToInt(offset.x * 2f) + 2 * Mathf.RoundToInt(offset.y * 2f);

        [Theory]
        [InlineData(false, new[] { 0, 1, 2, 3, 0, 1, 2, 3, 0 })]
        [InlineData(true, new[] { 3, 2, 1, 0, 3, 2, 1, 0, 3 })]
        public void TiledTextureAnimatorStepsItsFramesForItsLoopsThenStopsReset(bool reverse, int[] frames)
        {
            var (_, renderer) = Animator(reverse, 2);

            var seen = new List<int> { Frame(Offset(renderer)) };
            for (int i = 0; i < 200; i++)
            {
                EngineHost.Step();
                int frame = Frame(Offset(renderer));
                // Only changes are recorded, so each distinct frame appears once per visit.
                if (frame != seen[seen.Count - 1]) seen.Add(frame);
            }

            Assert.Equal(frames, seen);
            AssertNoExceptions();
        }

        [Fact]
        public void TiledTextureAnimatorPausesResumesAndStops()
        {
            // With loops set to 0, it plays on. After 0.25 seconds at 10 frames per second, frames
            // 0, 1 and 2 have shown, so pausing holds frame 2.
            var (animator, renderer) = Animator(false, 0);
            EngineHost.Run(0.25f);
            animator.Pause();
            int paused = Frame(Offset(renderer));
            Assert.Equal(2, paused);
            EngineHost.Run(1f);
            Assert.Equal(paused, Frame(Offset(renderer)));

            // Resuming for 0.15 seconds moves on one frame to 3. Stop(false) freezes the frame,
            // and a plain Stop resets it to 0.
            animator.Resume();
            EngineHost.Run(0.15f);
            Assert.Equal(3, Frame(Offset(renderer)));
            animator.Stop(false);
            EngineHost.Run(0.5f);
            Assert.Equal(3, Frame(Offset(renderer)));
            animator.Stop();
            Assert.Equal(0, Frame(Offset(renderer)));
            AssertNoExceptions();
        }

        [Fact]
        public void AnimationOverridesSwapClipsByName()
        {
            var idle = AnimationClip.Create("Idle", 1f);
            var attack = AnimationClip.Create("Attack", 1f);
            var controller = new RuntimeAnimatorController { animationClips = new[] { idle, attack } };
            var clipOverride = new AnimationClipOverride();
            Set(clipOverride, "m_OriginalClip", AnimationClip.Create("Attack", 1f));
            Set(clipOverride, "m_OverrideClip", AnimationClip.Create("Slash", 1f));
            var go = Root("Enemy");
            var animator = go.AddComponent<Animator>();
            Add<AnimationOverride>(go, ("m_Animator", animator), ("m_DefaultAnimatorController", controller),
                ("m_AnimClipOverrides", new List<AnimationClipOverride> { new AnimationClipOverride(), clipOverride }));
            go.SetActive(true);

            var overrides = (AnimatorOverrideController)animator.runtimeAnimatorController;
            Assert.Equal(new[] { "Idle", "Slash" }, System.Array.ConvertAll(overrides.animationClips, c => c.name));
            // Overrides are matched by the original clip's name, so Attack is still found even
            // though it now plays Slash.
            AnimationOverride.OverrideClip(overrides, "Attack", AnimationClip.Create("Stab", 1f));
            AnimatorTools.OverrideAnimationClip(overrides, "Idle", AnimationClip.Create("Breathe", 1f));
            Assert.Equal(new[] { "Breathe", "Stab" }, System.Array.ConvertAll(overrides.animationClips, c => c.name));
            // The overload taking an Animator returns that same animator, and its controller now
            // maps Attack to Swing.
            Assert.Same(animator, AnimatorTools.OverrideAnimationClip(animator, "Attack", AnimationClip.Create("Swing", 1f)));
            Assert.Equal("Swing", ((AnimatorOverrideController)animator.runtimeAnimatorController)["Attack"].name);
            AssertNoExceptions();
        }

        [Fact]
        public void PlayerHandsGripTakeTheDrawnWeaponsAnimatorAndPutTheLeftPalmOnItsTarget()
        {
            LoadLevel();
            var hands = Root("Hands");
            var animator = hands.AddComponent<Animator>();
            var palm = new GameObject("LPalm").transform;
            palm.SetParent(hands.transform);
            var playerHands = Add<PlayerHands>(hands, ("m_Animator", animator), ("LPalm", palm));
            hands.SetActive(true);
            EngineHost.Step();
            Assert.Equal("Grip", animator.currentStateName);

            var weaponAnimator = new AnimatorOverrideController(new RuntimeAnimatorController());
            // The pistol slot's weapon gets its own hands controller. After 1.1 seconds the hands
            // animator uses it and stays in the Grip state.
            WeaponController.Instance.WeaponSlotDict[Pistol].Weapon.m_HandsAnimator = weaponAnimator;
            EngineHost.Run(1.1f);
            Assert.Same(weaponAnimator, animator.runtimeAnimatorController);
            Assert.Equal("Grip", animator.currentStateName);

            var grip = new GameObject("Grip").transform;
            grip.SetPositionAndRotation(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 45f, 0f));
            // The left palm is parented to the grip target and takes its position and rotation.
            playerHands.SetTargets(new PlayerHandTargets { m_Palm = grip });
            Assert.Same(grip, palm.parent);
            Assert.Equal(new Vector3(1f, 2f, 3f), palm.position);
            Assert.Equal(45f, palm.eulerAngles.y, 3);
            // Passing null for the palm with a second target leaves the palm where it was placed.
            playerHands.SetTargets(null, grip);
            Assert.Same(grip, palm.parent);
            AssertNoExceptions();
        }
    
        [Fact]
        public void DestroyOnPlayEndsItsObjectAfterItsLifetimeAndUICameraRidesTheMainCamera()
        {
            var root = Root();
            var cameraObject = Child(root, "Main Camera", new Vector3(0f, 2f, 0f));
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            var uiCamera = Child(root, "UICamera", new Vector3(5f, 5f, 5f)).AddComponent<UICamera>();
            var temporary = Child(root, "Temporary");
            Add<DestroyOnPlay>(temporary, ("m_Lifetime", 1f));
            root.SetActive(true);
            EngineHost.Step();

            // The UI camera is parented to the main camera and takes its position.
            Assert.Same(cameraObject.transform, uiCamera.transform.parent);
            Assert.Equal(new Vector3(0f, 2f, 0f), uiCamera.transform.position);
            // With a lifetime of 1 second, the object still exists at 0.9 seconds and is destroyed
            // by 1.1.
            EngineHost.Run(0.9f);
            Assert.True(temporary != null);
            EngineHost.Run(0.2f);
            Assert.True(temporary == null);
            AssertNoExceptions();
        }

        [Fact]
        public void LightHandlerPowerGeneratorAndUI3DElementFollowTimeAndLevel()
        {
            var root = Root();
            var lamp = Child(root, "Lamp");
            var light = lamp.AddComponent<Light>();
            Add<LightHandler>(lamp, ("ren", lamp.AddComponent<MeshRenderer>()));
            var generator = Child(root, "Generator").AddComponent<PowerGenerator>();
            var sign = Child(root, "Sign");
            Add<UI3DElement>(sign, ("m_RotationAngles", new Vector3(0f, 30f, 0f)), ("m_RotationSpeed", new Vector3(0f, Mathf.PI, 0f)));
            root.SetActive(true);

            // At 0.5 seconds the sign's angle is 30 times sin(pi times 0.5), which is 30.
            EngineHost.Run(0.5f);
            Assert.Equal(0.5f, light.intensity, 2);
            Assert.Equal(30f, sign.transform.localEulerAngles.y, 1);
            // At 1.2 seconds the sign's angle is 30 times sin(1.2 pi), which is -30 times sin(0.2
            // pi), read back as 360 minus that amount. The light reaches 0.8.
            EngineHost.Run(0.7f);
            Assert.Equal(0.8f, light.intensity, 2);
            Assert.Equal(360f - 30f * Mathf.Sin(0.2f * Mathf.PI), sign.transform.localEulerAngles.y, 1);
            Assert.True(generator.m_IsOn);
            // Dropping the power level to 0 turns the generator off within one step.
            generator.m_PowerLevel = 0f;
            EngineHost.Step();
            Assert.False(generator.m_IsOn);
            AssertNoExceptions();
        }
    }
}
