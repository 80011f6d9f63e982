using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// The flash at a weapon's muzzle: its objects and light. Shown by a shot, it hides itself
    /// again after its duration.
    /// </summary>
    public class MuzzleFlash : MonoBehaviour
    {
        [SerializeField] private List<GameObject> m_FlashObjectList = new List<GameObject>();
        [SerializeField] private Light m_Light;
        [SerializeField, Min(0f)] private float m_Duration = 0.05f;

        private float m_Timer;

        private void Awake()
        {
            Show(false);
        }

        private void Update()
        {
            if (m_Timer > 0f)
            {
                m_Timer -= Time.deltaTime;
                if (m_Timer <= 0f)
                {
                    Show(false);
                }
            }
        }

        /// <summary>
        /// Showing again while shown starts the duration over.
        /// </summary>
        public void SetActive(bool active)
        {
            m_Timer = active ? m_Duration : 0f;
            Show(active);
        }

        private void Show(bool show)
        {
            foreach (GameObject flashObject in m_FlashObjectList)
            {
                if (flashObject != null)
                {
                    flashObject.SetActive(show);
                }
            }
            if (m_Light != null)
            {
                m_Light.enabled = show;
            }
        }
    }
}
