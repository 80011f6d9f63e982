/*
 * Plays the character through the level with the enemy spawner disabled. The local LoadLevel, Tap
 * and Place helpers set up the scene, press a button for one frame and teleport the character.
 * Each test then drives axes and buttons through EngineHost and checks position, move direction,
 * character state, capsule size, physics force, played clips, health and oxygen. Played reads the
 * clip name last put on an AudioClipCollection's source, which is how footsteps, jumps, pain and
 * drowning are observed.
 */
using Example;
using FPS;
using FPS.Audio;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A4 to A8 on the start's level: moving and looking, water, falls, damaging surfaces, death.</summary>
    public class PlayerTests : EngineTest
    {
        /// <summary>
        /// Filled by LoadLevel, which every test here calls first.
        /// </summary>
        FPSCharacterController m_Character;
        FPSPlayerController m_Player;

        /// <summary>Loads the level without its enemy (so only the job hurts the player) and runs a frame.</summary>
        void LoadLevel()
        {
            Level.Load();
            // The spawner is disabled before any frame runs.
            Object.FindObjectOfType<EnemySpawner>().gameObject.SetActive(false);
            EngineHost.Step();
            m_Character = FPSCharacterController.Instance;
            m_Player = FPSPlayerController.Instance;
        }

        /// <summary>Presses a button for a frame.</summary>
        public static void Tap(string button)
        {
            EngineHost.SetButton(button, true);
            EngineHost.Step();
            // The release and second step mean the next Tap of the same button is seen as a new
            // press, which toggles such as Crouch and Walk rely on.
            EngineHost.SetButton(button, false);
            EngineHost.Step();
        }

        /// <summary>The clip last played on the collection's source.</summary>
        static string Played(AudioClipCollection collection) => collection.AudioSource.clip?.name;

        /// <summary>Puts the character (its capsule's centre) at a floor point of the level.</summary>
        void Place(Vector3 floorPoint, float height = 0.9f) => m_Character.transform.position = floorPoint + new Vector3(0f, height, 0f);

        /// <summary>
        /// Current player health, read through FightLogic after each step.
        /// </summary>
        float Health => m_Player.FightLogic.Health;

        [Fact]
        public void LookTurnsAndPitchesWhileMovingJumpingAndCrouchingFollowTheInput()
        {
            LoadLevel();
            EngineHost.SetAxis("Horizontal Look", 90f);
            EngineHost.SetAxis("Vertical Look", 200f);
            // One frame of large look input turns the yaw to 90. The pitch input of 200 ends at
            // -90, so pitch is capped at 90 degrees and stored with the opposite sign. The axes
            // are zeroed right after, so later frames keep this orientation.
            EngineHost.Step();
            EngineHost.SetAxis("Horizontal Look", 0f);
            EngineHost.SetAxis("Vertical Look", 0f);
            Assert.Equal(90f, m_Character.transform.eulerAngles.y, 2);
            Assert.Equal(-90f, m_Character.m_CameraRotation.x);

            // Forward is now +X: the character runs on the floor at the default speed, with footsteps.
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(1f);
            // MoveDirection is local, with z as forward, and reaches 6 at full input. After one
            // second the world position has gone more than 4.5 along +X and stayed on the floor
            // height.
            Assert.Equal(6f, m_Character.MoveDirection.z, 2);
            Assert.True(m_Character.Position.x > 4.5f && Mathf.Abs(m_Character.Position.z) < 0.01f);
            Assert.Equal(Level.PlayerStart.y, m_Character.Position.y, 2);
            Assert.Equal("default_footsteps", Played(m_Character.m_AudioClipCollection));
            EngineHost.SetAxis("Vertical", 0f);

            Tap("Jump");
            Assert.Equal("default_jump", Played(m_Character.m_AudioClipCollection));
            EngineHost.Run(0.3f);
            // Within 0.3 s the jump has lifted the capsule centre above 2. Two more seconds bring
            // it back to the ground below 1.1.
            Assert.True(m_Character.Position.y > 2f);
            EngineHost.Run(2f);
            Assert.True(m_Character.CharacterPhysics.m_IsGrounded && m_Character.Position.y < 1.1f);

            Tap("Crouch");
            // Crouching shrinks the capsule to height 0.5 and radius 0.25. Standing restores 1.8
            // and 0.5.
            Assert.Equal((FPSCharacterState.Crouching, 0.5f, 0.25f), (m_Character.CharacterState, m_Character.UnityCharacterController.height, m_Character.UnityCharacterController.radius));
            Tap("Crouch");
            Assert.Equal((FPSCharacterState.Default, 1.8f, 0.5f), (m_Character.CharacterState, m_Character.UnityCharacterController.height, m_Character.UnityCharacterController.radius));
            AssertNoExceptions();
        }

        [Fact]
        public void WalkToggleSwitchesToTheWalkingSpeedsAndDragStopsTheCharacter()
        {
            LoadLevel();
            Tap("Walk");
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Run(1f);
            // Walk halves both speeds: forward goes from 6 to 3 and sideways from 5 to 2.5. A
            // second Walk tap brings back 6 and 5.
            Assert.Equal(3f, m_Character.MoveDirection.z, 2);
            Assert.Equal(2.5f, m_Character.MoveDirection.x, 2);

            Tap("Walk");
            EngineHost.Run(1f);
            Assert.Equal(FPSCharacterState.Default, m_Character.CharacterState);
            Assert.Equal(6f, m_Character.MoveDirection.z, 2);
            Assert.Equal(5f, m_Character.MoveDirection.x, 2);

            EngineHost.SetAxis("Vertical", 0f);
            EngineHost.SetAxis("Horizontal", 0f);
            EngineHost.Run(1f);
            Vector3 stopped = m_Character.Position;
            EngineHost.Run(0.5f);
            // After a second with no input, drag has brought the motion to rest. The extra half
            // second checks that the character stays put.
            Assert.True(m_Character.MoveDirection.magnitude < 0.01f && (m_Character.Position - stopped).magnitude < 0.01f);
            AssertNoExceptions();
        }

        [Fact]
        public void JumpsOnceMoreInTheAirThenIsRefusedUntilItLands()
        {
            LoadLevel();
            Tap("Jump");
            EngineHost.Run(0.3f);
            // This samples the vertical force 0.3 s into the first jump.
            float top = m_Character.CharacterPhysics.m_CurrentForce.y;
            Tap("Jump");
            // A jump in the air raises the force more than 10 above that sample.
            Assert.True(m_Character.CharacterPhysics.m_CurrentForce.y > top + 10f);
            EngineHost.Run(0.3f);
            Tap("Jump");
            // A third jump before landing is refused, so the force falls below 5 as gravity acts.
            Assert.True(m_Character.CharacterPhysics.m_CurrentForce.y < 5f);

            EngineHost.Run(4f);
            Assert.True(m_Character.CharacterPhysics.m_IsGrounded);
            Tap("Jump");
            // Once grounded, a jump works again.
            Assert.True(m_Character.CharacterPhysics.m_CurrentForce.y > 10f);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        public void UnderTheLowCeilingJumpingAndStandingUpAreRefused(int layer)
        {
            LoadLevel();
            // The head-space check hits a ceiling on any layer but the player's own.
            GameObject.Find("LowCeiling").layer = layer;
            Tap("Crouch");
            // The character crouches first, then is placed under the ceiling at crouched height.
            Place(Level.LowCeilingPosition, 0.5f);
            EngineHost.Run(0.5f);

            Tap("Jump");
            Tap("Crouch");
            // Both actions are refused: there is no upward force and the character is still
            // crouched at height 0.5.
            Assert.Equal(0f, m_Character.CharacterPhysics.m_CurrentForce.y);
            Assert.Equal((FPSCharacterState.Crouching, 0.5f), (m_Character.CharacterState, m_Character.UnityCharacterController.height));

            // Crawled out from under it, the character stands up.
            EngineHost.SetAxis("Vertical", -1f);
            // Two seconds of backward input carry the character out from under the ceiling.
            EngineHost.Run(2f);
            Tap("Crouch");
            Assert.Equal((FPSCharacterState.Default, 1.8f), (m_Character.CharacterState, m_Character.UnityCharacterController.height));
            AssertNoExceptions();
        }

        [Fact]
        public void TheGroundsSurfaceInfoPicksTheFootstepSounds()
        {
            LoadLevel();
            Place(Level.MetalPlatePosition);
            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Step();
            // Key names the surface set in use, and the footstep clip is that key followed by
            // _footsteps.
            Assert.Equal("metal", m_Character.m_AudioClipCollection.Key);
            Assert.Equal("metal_footsteps", Played(m_Character.m_AudioClipCollection));

            EngineHost.Run(0.5f);
            // Half a second of sideways movement takes the character off the plate, and the key
            // returns to default.
            Assert.Equal("default", m_Character.m_AudioClipCollection.Key);

            // A surface info without its data counts as the default ground.
            Set(GameObject.Find("MetalPlate").GetComponent<SurfaceInfo>(), "m_SurfaceTypeData", null);
            Place(Level.MetalPlatePosition);
            EngineHost.Step();
            Assert.Equal("default", m_Character.m_AudioClipCollection.Key);
            AssertNoExceptions();
        }

        [Fact]
        public void HeadUnderWaterDivesAndDrownsWithoutOxygenAndComingOutSwimsAndBreathes()
        {
            LoadLevel();
            // An oxygen maximum of 1 s lets drowning begin quickly.
            m_Player.m_OxygenAmountMax = 1f;
            var states = new System.Collections.Generic.List<FPSCharacterState>();
            // Every state change is recorded in order, repeats included.
            m_Character.SetCharacterStateEvent += states.Add;
            // The character starts 2.8 to the side of the pool and walks in with -1 on Horizontal
            // until its head is under water.
            Place(Level.PoolPosition + new Vector3(2.8f, 0f, 0f));
            EngineHost.SetAxis("Horizontal", -1f);
            EngineHost.Run(0.4f);
            EngineHost.SetAxis("Horizontal", 0f);
            Assert.Equal(FPSCharacterState.Diving, m_Character.CharacterState);
            Assert.Equal("default_water_down", Played(m_Character.m_AudioClipCollection));

            float oxygen = m_Player.m_OxygenAmount;
            EngineHost.Run(0.5f);
            // Oxygen drains at one unit per second while diving, and health is untouched until it
            // runs out.
            Assert.Equal(oxygen - 0.5f, m_Player.m_OxygenAmount, 3);
            Assert.Equal(100f, Health);
            // The run stops 0.06 s after oxygen runs out. By then the first drowning hit has taken
            // 10 and played the drown clip. One more second takes another 10.
            EngineHost.Run(oxygen - 0.5f + 0.06f);
            Assert.Equal(90f, Health);
            Assert.Equal("player_drown", Played(m_Player.m_AudioClipCollection));
            EngineHost.Run(1f);
            Assert.Equal(80f, Health);

            // Forward (+Z) leads out of the pool: the head comes up (swimming), then the body leaves
            // and jumps out.
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(1.2f);
            EngineHost.SetAxis("Vertical", 0f);
            // The state goes from diving to swimming while only the head is out, and Default is
            // recorded twice on the way out.
            Assert.Equal(new[] { FPSCharacterState.Diving, FPSCharacterState.Swimming, FPSCharacterState.Default, FPSCharacterState.Default }, states);
            EngineHost.Run(2f);
            // Out of the water, oxygen refills to its maximum of 1 and the drowning damage dealer
            // is disabled, so health holds at 80.
            Assert.Equal(1f, m_Player.m_OxygenAmount);
            Assert.False(m_Player.m_DamageDealerDrowning.enabled);
            Assert.Equal(80f, Health);
            AssertNoExceptions();
        }

        [Fact]
        public void LandingHarderThanTheTerminalVelocityHurtsByTheForceTimesTheMultiplier()
        {
            LoadLevel();
            Place(new Vector3(0f, 25f, 0f));
            EngineHost.Run(5f);

            // From 25 up the fall hits terminal velocity, so the loss is the terminal velocity
            // times the fall damage multiplier.
            float terminalVelocity = m_Character.CharacterPhysics.m_TerminalVelocity;
            Assert.True(m_Character.CharacterPhysics.m_IsGrounded);
            // DamageInfo rounds the damage.
            Assert.Equal(100f - Mathf.Round(terminalVelocity * m_Player.m_FallDamageMultiplier), Health);
            Assert.Equal("default_land_pain", Played(m_Character.m_AudioClipCollection));
            Assert.Equal("player_pain", Played(m_Player.m_AudioClipCollection));
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(25f, false)]
        [InlineData(6f, true)]
        public void NoFallDamageWithoutTakesFallDamageOrAfterASofterLanding(float height, bool takesFallDamage)
        {
            LoadLevel();
            // Case 25 has fall damage off. Case 6 has it on but lands too softly to hurt. Both
            // keep health at 100.
            m_Player.m_TakesFallDamage = takesFallDamage;
            Place(new Vector3(0f, height, 0f));
            EngineHost.Run(5f);

            Assert.True(m_Character.CharacterPhysics.m_IsGrounded);
            Assert.Equal(100f, Health);
            AssertNoExceptions();
        }

        [Fact]
        public void AcidHurtsEachSecondUntilSteppedOffAndTheShockPlateHitsOnce()
        {
            LoadLevel();
            Place(Level.AcidPosition);
            EngineHost.Run(0.1f);
            // Acid takes 5 on contact and 5 more each second, through a single DamageDealer on the
            // player.
            Assert.Equal(95f, Health);
            EngineHost.Run(1f);
            Assert.Equal(90f, Health);
            Assert.Single(m_Player.FightLogic.GetComponents<DamageDealer>());

            // Moving 3 along z steps off the acid. The dealer is removed and health holds at 90.
            Place(Level.AcidPosition + new Vector3(0f, 0f, 3f));
            EngineHost.Run(2f);
            Assert.Equal(90f, Health);
            Assert.Empty(m_Player.FightLogic.GetComponents<DamageDealer>());

            Place(Level.ShockPlatePosition);
            EngineHost.Run(2f);
            // Over two seconds the shock plate takes 10 once and leaves no dealer behind.
            Assert.Equal(80f, Health);
            Assert.Empty(m_Player.FightLogic.GetComponents<DamageDealer>());
            // A toucher without a FightLogic takes nothing from the acid.
            SurfaceHelper.CheckEffects(GameObject.Find("Acid").GetComponent<SurfaceInfo>(), new GameObject("Crate"), null);
            // Passing null must not throw; AssertNoExceptions confirms it.
            SurfaceHelper.SurfaceUntouched(null);
            AssertNoExceptions();
        }

        [Fact]
        public void DamageHurtsWithPainAndTheHitFlashAndDeathStopsThePlayerAndShowsTheDeadPanel()
        {
            LoadLevel();
            var ui = UIController.Instance;
            var camera = FPSCameraController.Instance;

            // A 30-point hit plays the pain clip and sets the hit flash to full.
            FightLogicHelper.Attack(m_Player.FightLogic, new DamageData(30f));
            Assert.Equal("player_pain", Played(m_Player.m_AudioClipCollection));
            Assert.Equal(1f, camera.m_CFXBlendHit.Amount);

            // The next 100 points kill the player. The death clip plays, the character is
            // disabled, the game is paused, and the dead panel opens rather than the pause panel.
            FightLogicHelper.Attack(m_Player.FightLogic, new DamageData(100f));
            Assert.Equal("player_death", Played(m_Player.m_AudioClipCollection));
            Assert.False(m_Character.enabled);
            Assert.Equal(GameState.Paused, GameController.Instance.GameState);
            Assert.True(((GameObject)Level.Get(ui, "m_DeadUI")).activeSelf);
            Assert.False(((GameObject)Level.Get(ui, "m_PauseUI")).activeSelf);

            Vector3 position = m_Character.Position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(1f);
            // With the character disabled, a second of forward input leaves the position exactly
            // the same.
            Assert.Equal(position, m_Character.Position);
            AssertNoExceptions();
        }
    }
}
