/*
 * Singleton that drives the game's UI. It opens and closes panels by sending an id through static
 * events for listeners to match. It also fades the message and tutorial texts and writes log lines
 * to labels and log views. It shows the pause, death or end panel when the matching game event
 * arrives. The death and end handlers unsubscribe from pause, so the pause panel can't come back
 * over those screens.
 */
using FPS.Events;
using UnityEngine;
using UnityEngine.UI;

namespace FPS
{
    public class UIController : Singleton<UIController>
    {
        /// <summary>The id of the options panel's UIEventHandler.</summary>
        public const string OPTIONS_UI_ID = "options";

        public GameObject m_Canvas;

        // Message
        public Text m_TextMessage;
        public UITextFader m_MessageTextFader;

        // Tutorial text
        public UICanvasFader m_TutorialFader;
        public Text m_TutorialText;

        // Console text
        public Text m_GameLogLabel;
        public Text m_GameLogDebugLabel;

        public Text[] m_GameLogColumns;

        [SerializeField] private GameLogUI m_GameLogUI;
        [SerializeField] private GameLogUI m_DebugLogUI;

        [SerializeField] private GameObject m_PauseUI;
        [SerializeField] private GameObject m_DeadUI;
        [SerializeField] private GameObject m_EndUI;

        public delegate void ShowUIEventHandler(string id);
        public static event ShowUIEventHandler ShowUIEvent;

        public delegate void HideUIEventHandler(string id);
        public static event HideUIEventHandler HideUIEvent;

        private void Awake()
        {
            // The canvas is forced on, then HideUI sends an empty id; each listener decides what
            // that id means.
            m_Canvas.SetActive(true);

            HideUI();
        }

        private void Start()
        {
            m_GameLogLabel.text = "";
            m_GameLogDebugLabel.text = "";
        }

        private void OnEnable()
        {
            EventManager.GameEvents.PauseGameEvent += GameEvents_PauseGameEvent;
            EventManager.GameEvents.ResumeGameEvent += EventManager_ResumeGameEvent;

            // Requires FPSPlayerController.Instance to exist when this component is enabled.
            FPSPlayerController.Instance.FightLogic.DeathEvent += FightLogic_DeathEvent;

            EventManager.GameEvents.EndMapEvent += GameEvents_EndMapEvent;
        }

        private void OnDisable()
        {
            EventManager.GameEvents.PauseGameEvent -= GameEvents_PauseGameEvent;
            EventManager.GameEvents.ResumeGameEvent -= EventManager_ResumeGameEvent;

            FPSPlayerController.Instance.FightLogic.DeathEvent -= FightLogic_DeathEvent;

            EventManager.GameEvents.EndMapEvent -= GameEvents_EndMapEvent;
        }

        private void GameEvents_PauseGameEvent()
        {
            // Falls back to a scene search by name when the field is unassigned.
            if (m_PauseUI == null)
            {
                m_PauseUI = GameObject.Find("PauseUI");
            }

            m_PauseUI.SetActive(true);
        }

        private void EventManager_ResumeGameEvent()
        {
            if (m_PauseUI == null)
            {
                m_PauseUI = GameObject.Find("PauseUI");
            }

            m_PauseUI.SetActive(false);
        }

        public void ShowUI(string id = "")
        {
            // With no listeners this does nothing.
            ShowUIEvent?.Invoke(id);
        }

        public void HideUI(string id = "")
        {
            HideUIEvent?.Invoke(id);
        }

        public void ShowOptionsUI()
        {
            ShowUI(OPTIONS_UI_ID);
        }

        // Message window

        public void ScreenMessage(string text, float duration = 5f)
        {
            m_TextMessage.text = text;
            m_MessageTextFader.Show(3f);

            // Hides the message after the given seconds, e.g. 5 by default.
            Invoke("HideScreenMessage", duration);
        }

        public void HideScreenMessage()
        {
            m_MessageTextFader.Hide(3f);
        }

        public void ShowTutorial(string text, float duration)
        {
            m_TutorialText.text = text;
            m_TutorialFader.Show(3f);
        }

        public void HideTutorial()
        {
            m_TutorialFader.Hide(3f);
        }

        // Console text

        public static void GameLogAdd(string text, bool debug = false)
        {
            var label = debug ? Instance.m_GameLogDebugLabel : Instance.m_GameLogLabel;

            // When a label passes 5000 characters it is cleared before the append, so its text
            // stays near that size.
            if (label.text.Length > 5000)
            {
                label.text = "";
            }

            // Each entry is preceded by a newline, so an emptied label starts with a blank line.
            label.text = label.text + "\n" + text;

            (debug ? Instance.m_DebugLogUI : Instance.m_GameLogUI).Add(text);
        }

        public void _Resume()
        {
            // Routes the resume action to the GameController.
            GameController.instance.ResumeGame();
        }

        public void _Restart()
        {
            GameController.Instance.RestartMap();
        }

        public void _Exit()
        {
            GameController.Instance.ExitMap();
        }

        public void _Quit()
        {
            GameController.Instance.ExitGame();
        }

        private void FightLogic_DeathEvent()
        {
            // Handles death only once and stops pause events from reopening the pause panel.
            FPSPlayerController.Instance.FightLogic.DeathEvent -= FightLogic_DeathEvent;
            EventManager.GameEvents.PauseGameEvent -= GameEvents_PauseGameEvent;

            m_PauseUI.SetActive(false);
            m_DeadUI.SetActive(true);
        }

        private void GameEvents_EndMapEvent()
        {
            // Same as on death: handled once, and the pause panel is closed and kept shut.
            EventManager.GameEvents.EndMapEvent -= GameEvents_EndMapEvent;
            EventManager.GameEvents.PauseGameEvent -= GameEvents_PauseGameEvent;

            m_PauseUI.SetActive(false);
            m_EndUI.SetActive(true);
        }
    }
}
