/*
 * Exercises the loaded level's game flow. The tests cover static controller shortcuts, the target
 * frame rate and the canvases. They also cover pausing through the Menu button, the component
 * switcher driven by the game state, difficulty scaling of damage, and restarting, exiting and
 * quitting. The engine host advances frames, holds buttons and records quit requests. Unity's
 * overloaded equality is used to tell destroyed controllers from live ones.
 */
using System.Collections.Generic;
using Example;
using FPS;
using FPS.Audio;
using FPS.Events;
using QUARILOR.InputSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>A1, A3, A9 and A10 on the start's level: starting, pausing, difficulty, restart, exit and quit.</summary>
    public class GameTests : EngineTest
    {
        [Fact]
        public void StartingTheLevelFillsTheShortcutsSetsTheFrameRateAndSwitchesTheCanvasesOn()
        {
            // The frame rate is first set to an unlimited value, so reading 50 afterwards shows
            // that starting the level set it.
            Application.targetFrameRate = -1;
            Level.Load();
            EngineHost.Step();

            // Each static shortcut must be the single instance of its controller in the scene.
            Assert.Same(Object.FindObjectOfType<GameController>(), FPSControllers.GameController);
            Assert.Same(Object.FindObjectOfType<InputController>(), FPSControllers.InputController);
            Assert.Same(Object.FindObjectOfType<FPSCharacterController>(), FPSControllers.CharacterController);
            Assert.Same(Object.FindObjectOfType<FPSCameraController>(), FPSControllers.CameraController);
            Assert.Same(Object.FindObjectOfType<FPSPlayerController>(), FPSControllers.PlayerController);
            Assert.Same(Object.FindObjectOfType<WeaponController>(), FPSControllers.WeaponController);
            Assert.Same(Object.FindObjectOfType<AudioController>(), FPSControllers.AudioController);
            Assert.Same(Object.FindObjectOfType<UIController>(), FPSControllers.UIController);
            Assert.Same(Object.FindObjectOfType<MapController>(), FPSControllers.MapController);
            Assert.Same(Object.FindObjectOfType<VFXController>(), FPSControllers.FXController);
            Assert.Same(Object.FindObjectOfType<EnemyController>(), FPSControllers.EnemyController);
            Assert.Equal(50, Application.targetFrameRate);
            Assert.True(UIController.Instance.m_Canvas.activeSelf);
            Assert.True(FPSPlayerControllerUI.Instance.m_Canvas.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void InitControllersButtonFillsTheShortcutsAgain()
        {
            Level.Load();
            EngineHost.Step();
            // Destroy takes effect at the end of the frame, so a Step follows before the
            // replacement is added.
            Object.Destroy(MapController.Instance.gameObject);
            EngineHost.Step();
            var map = new GameObject("OtherMap").AddComponent<MapController>();

            // Runs the method by name with zero delay, and the Step after it lets it execute.
            Object.FindObjectOfType<FPSControllers>().Invoke("InitControllers", 0f);
            EngineHost.Step();

            Assert.Same(map, FPSControllers.MapController);
        }

        [Fact]
        public void MenuPausesTheCharacterAndCameraWithTheCursorShownAndResumesThem()
        {
            Level.Load();
            EngineHost.Run(1.1f);
            var game = GameController.Instance;
            var pauseUI = (GameObject)Level.Get(UIController.Instance, "m_PauseUI");
            var stopped = new List<Behaviour>
            {
                FPSCharacterController.Instance, FPSCharacterController.Instance.CharacterPhysics,
                FPSCharacterController.Instance.CharacterAnimations, FPSCameraController.Instance,
            };
            // The camera controller pauses and resumes itself, without the player's handler.
            FPSCharacterController.Instance.GetComponent<GameStateEventHandler>().m_Components.Remove(FPSCameraController.Instance);
            Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));

            PlayerTests.Tap("Menu");
            Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
            Assert.True(pauseUI.activeSelf);
            Assert.Equal(GameState.Paused, game.GameState);
            Assert.All(stopped, b => Assert.False(b.enabled));
            // The paused pistol takes no input.
            EngineHost.SetButton("AltFire", true);
            EngineHost.Step();
            EngineHost.SetButton("AltFire", false);
            Assert.Equal("Pistol", WeaponController.Instance.ActiveWeapon.Data.name);

            PlayerTests.Tap("Menu");
            Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
            Assert.False(pauseUI.activeSelf);
            Assert.Equal(GameState.Running, game.GameState);
            Assert.All(stopped, b => Assert.True(b.enabled));
            AssertNoExceptions();
        }

        [Fact]
        public void GameStateHandlerSkipsAComponentThatIsNoBehaviourAndSwitchesTheRest()
        {
            // The object starts inactive so the handler's list is filled before the handler
            // enables.
            var go = new GameObject("Handler");
            go.SetActive(false);
            var first = go.AddComponent<AudioSource>();
            var last = go.AddComponent<Light>();
            // The box collider in the middle is not a Behaviour. Both neighbours still switch and
            // nothing throws.
            Add<GameStateEventHandler>(go, ("m_Components", new List<Component> { first, go.AddComponent<BoxCollider>(), last }));
            go.SetActive(true);

            // The test raises the game-state event directly instead of going through the game
            // controller.
            EventManager.GameEvents._SetGameState(GameState.Paused);
            Assert.False(first.enabled || last.enabled);
            EventManager.GameEvents._SetGameState(GameState.Running);
            Assert.True(first.enabled && last.enabled);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(GameDifficultyType.Nightmare, 20f, 10f)]
        [InlineData(GameDifficultyType.I_CAN_PLAY_THE_MUSIC, 5f, 20f)]
        public void DifficultyScalesTheEnemysDamageAndTheTopOneDoublesThePlayers(GameDifficultyType difficulty, float enemyDamage, float pistolDamage)
        {
            Level.Load();
            GameController.Instance.SetDifficulty(difficulty);
            Assert.Equal(difficulty, Level.GameSettings.Difficulty);
            var playerHits = new List<float>();
            FPSPlayerController.Instance.FightLogic.DamageTakenEvent += info => playerHits.Add(info.ActualDamage);
            // The enemy spawns ahead and shoots the player with its rifle (5 a hit on Normal).
            EngineHost.Run(3.5f);
            Assert.NotEmpty(playerHits);
            Assert.All(playerHits, d => Assert.Equal(enemyDamage, d));

            // The pistol does 10 a hit on Normal, before the hitbox's multiplier.
            var enemyHits = new List<float>();
            // Dividing by the hit hitbox's multiplier recovers the damage before the hitbox's
            // scaling.
            Object.FindObjectOfType<Enemy>().FightLogic.DamageTakenEvent += info => enemyHits.Add(info.ActualDamage / info.VictimHitbox.DamageMultiplier);
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(1f);
            Assert.NotEmpty(enemyHits);
            Assert.All(enemyHits, d => Assert.Equal(pistolDamage, d));
            AssertNoExceptions();
        }

        [Fact]
        public void RestartReloadsTheLevelExitLoadsTheMainSceneAndExitGameQuits()
        {
            Level.Load();
            EngineHost.Run(0.5f);
            var first = GameController.Instance;

            // Restarting reloads the level scene, so the old controller is destroyed and a new one
            // takes its place.
            first.RestartMap();
            EngineHost.Step();
            var restarted = GameController.Instance;
            Assert.True(first == null && restarted != null);
            Assert.Equal(Level.SCENE_NAME, SceneManager.GetActiveScene().name);
            // The Menu button still pauses after the reload, through the new controller.
            PlayerTests.Tap("Menu");
            Assert.Equal(GameState.Paused, restarted.GameState);

            // Exiting loads the main scene, which has its own game controller.
            restarted.ExitMap();
            EngineHost.Step();
            Assert.True(restarted == null && GameController.Instance != null);
            Assert.Equal(FPSSceneManager.MAIN_SCENE_NAME, SceneManager.GetActiveScene().name);
            Assert.False(EngineHost.QuitRequested);

            // Quitting only sets the host's quit request.
            GameController.Instance.ExitGame();
            Assert.True(EngineHost.QuitRequested);
            AssertNoExceptions();
        }
    }
}
