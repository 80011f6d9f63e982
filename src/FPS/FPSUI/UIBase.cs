/*
 * Models a UI panel with an ID that fades in through its UICanvasFader when UIController raises
 * ShowUIEvent for that ID or for all panels. It listens only while enabled. Hide is not tied to an
 * event here and must be called directly.
 */
using UnityEngine;

namespace FPS.FPSUI
{
    public class UIBase : MonoBehaviour
    {
        public string m_ID = "";
        public UICanvasFader m_CanvasFader;

        #region Mono Functions
        void Awake()
        {

        }

        private void OnEnable()
        {
            UIController.ShowUIEvent += UIController_ShowUIEvent;
        }

        private void OnDisable()
        {
            UIController.ShowUIEvent -= UIController_ShowUIEvent;
        }
            #endregion Mono Functions

        #region UIController Event Functions
        private void UIController_ShowUIEvent(string id)
        {
            // A null or empty ID is a broadcast to every panel.
            if (string.IsNullOrEmpty(id) || string.Compare(this.m_ID, id) == 0)
            {
                Show();
            }
        }
        #endregion UIController Event Functions

        public void Show()
        {
            Debug.Log("Show: " + m_ID);
            // m_CanvasFader must be assigned in the inspector, because Show and Hide call it
            // without a null check.
            m_CanvasFader.Show(10f);
        }

        public void Hide()
        {
            Debug.Log("Hide: " + m_ID);
            m_CanvasFader.Hide(10f);
        }
    }
}
