/*
 * Fades its UICanvasFader in or out when UIController raises ShowUIEvent or HideUIEvent with this
 * object's m_ID, or with a null or empty ID that addresses every handler. Handlers are attached
 * only while the component is enabled.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace FPS.FPSUI
{
    public class UIEventHandler : MonoBehaviour // Handles events coming from UIController class
    {
        [InfoBox("Handles events coming from UIController")] // show up in inspector
        public UIController m_UIController;
        public UICanvasFader m_UICanvasFader;
        public string m_ID = "";

        #region Mono Functions
        void Awake()
        {
            // Caches the shared UIController instance; the events themselves are static and are
            // subscribed to without it.
            m_UIController = Singleton<UIController>.Instance;
            // Falls back to a fader on the same GameObject. If none is found, show and hide
            // requests are skipped by the null checks below.
            if (m_UICanvasFader == null) m_UICanvasFader = GetComponent<UICanvasFader>();
        }

        void OnEnable()
        {
            UIController.ShowUIEvent += UIController_ShowUIEvent;
            UIController.HideUIEvent += UIController_HideUIEvent;
        }

        private void OnDisable()
        {
            UIController.ShowUIEvent -= UIController_ShowUIEvent;
            UIController.HideUIEvent -= UIController_HideUIEvent;
        }

        void Start()
        {

        }
        #endregion Mono Functions

        #region UIController Event Functions
        private void UIController_ShowUIEvent(string id)
        {
            // Logs the comparison result: 0 means the IDs match, and any other value means they
            // differ.
            GameLog.DebugLog(string.Compare(this.m_ID, id), "#fff");

            if (string.IsNullOrEmpty(id) || string.Compare(this.m_ID, id) == 0)
            {
                if (m_UICanvasFader != null) m_UICanvasFader.Show(3f);
            }
        }

        private void UIController_HideUIEvent(string id)
        {
            GameLog.DebugLog(id, "#fff");
            if (string.IsNullOrEmpty(id) || string.Compare(this.m_ID, id) == 0)
            {
                if (m_UICanvasFader != null) m_UICanvasFader.Hide(3f);
            }
        }
        #endregion UIController Event Functions

    }
}
