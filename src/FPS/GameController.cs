/*
 * Scene singleton that owns the game settings asset, the paused flag and the current GameState.
 * The Menu input toggles between PauseGame and ResumeGame. Player death and the end-map event both
 * pause with the cursor shown. Pausing and resuming set the cursor, raise the matching game event,
 * and then go through SetGameState, which raises a state event only on an actual change. Exit,
 * restart and quit calls go to the scene manager singleton or the application.
 */
using UnityEngine;
using QUARILOR.InputSystem;
using FPS.Events;
using Sirenix.OdinInspector;

namespace FPS
{
    /// <summary>
    /// Game controller handling the main game features like game state (paused, running etc).
    /// </summary>
    public class GameController : Singleton<GameController>
    {
        [SerializeField] private GameSettingsSO m_GameSettings;
        public GameSettingsSO GameSettings => m_GameSettings;
        /// <summary>
        /// Tracked apart from GameState; it decides which way the Menu button toggles.
        /// </summary>
        public bool m_GamePaused = false;
        /// <summary>
        /// Public for the Inspector, but writes should go through the GameState property so the
        /// state event fires.
        /// </summary>
        [ReadOnly] public GameState m_GameState;

        public void SetDifficulty(GameDifficultyType difficulty)
        {
            // Writes into the shared asset, so every holder of that GameSettingsSO sees the new
            // difficulty.
            m_GameSettings.Difficulty = difficulty;
        }

        public GameState GameState
        {
            get => m_GameState;
            set { SetGameState(value); }
        }

        #region MONO

        void Awake()
        {
        }

        #endregion

        #region BASE

        void OnEnable()
        {
            // Subscribe to input events
            InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
            // FPSPlayerController.Instance and its FightLogic must already exist when this
            // component is enabled, or this line throws.
            FPSPlayerController.Instance.FightLogic.DeathEvent += FightLogic_DeathEvent;
            EventManager.GameEvents.EndMapEvent += GameEvents_EndMapEvent;
        }

        void OnDisable()
        {
            // Unsubscribe input events
            InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
            FPSPlayerController.Instance.FightLogic.DeathEvent -= FightLogic_DeathEvent;
            EventManager.GameEvents.EndMapEvent -= GameEvents_EndMapEvent;
        }

        void Start()
        {
            GameLog.DebugLog("Game start");
            GameLog.DebugLog($"Difficulty level {m_GameSettings.Difficulty.ToString()}");
        }

        #endregion

        void InputController_ButtonPressedEvent(InputInfo inputInfo)
        {
            // Only the Menu action is handled; other buttons are ignored.
            if (inputInfo.Equals(InputActionType.Menu))
            {
                if (m_GamePaused)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }

        /// <summary>
        /// Pause game (time scale, player controller etc)
        /// </summary>
        public void PauseGame(bool showCursor = true)
        {
            GameLog.DebugLog("PauseGame");

            m_GamePaused = true;

            // With showCursor false, the cursor keeps whatever visibility and lock it already had.
            if (showCursor)
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }

            EventManager.GameEvents.PauseGame();
            // The pause event is raised before the state change event, so listeners of the first
            // still see the old GameState.
            SetGameState(GameState.Paused);

            StillNoIdeaForAName();
        }

        /// <summary>
        /// Resume game
        /// </summary>
        public void ResumeGame()
        {
            GameLog.DebugLog("ResumeGame");

            m_GamePaused = false;

            // Cursor management                        
            Cursor.visible = false;
            // Resume always hides and locks the cursor, whatever PauseGame did to it.
            Cursor.lockState = CursorLockMode.Locked;

            EventManager.GameEvents.ResumeGame();
            SetGameState(GameState.Running);

            StillNoIdeaForAName();
        }

        void StillNoIdeaForAName()
        {
        }

        public void ExitMap()
        {
            Singleton<FPSSceneManager>.Instance.LoadMain();
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        public void RestartMap()
        {
            Singleton<FPSSceneManager>.Instance.Reload();
        }

        // Events

        void FightLogic_DeathEvent()
        {
            PauseGame();
        }

        #region Game events listeners

        void GameEvents_EndMapEvent()
        {
            PauseGame();
        }

        #endregion

        /// <summary>
        /// The event fires only on change; pausing twice raises it once.
        /// </summary>
        void SetGameState(GameState state)
        {
            if (m_GameState != state)
            {
                m_GameState = state;
                EventManager.GameEvents._SetGameState(m_GameState);
            }
        }
    }
}
