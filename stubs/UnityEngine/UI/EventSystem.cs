// Stand-in for Unity UI (UnityEngine.EventSystems.EventSystem): no events are sent; it holds the selected object.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        [NonSerialized] private GameObject m_CurrentSelectedGameObject;

        /// <summary>The first active and enabled event system in the scene, or null.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem eventSystem in FindObjectsOfType<EventSystem>())
                {
                    if (eventSystem.isActiveAndEnabled)
                    {
                        return eventSystem;
                    }
                }
                return null;
            }
        }

        /// <summary>For the host and tests (Unity API): the object last selected.</summary>
        public GameObject currentSelectedGameObject => m_CurrentSelectedGameObject;

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelectedGameObject = selected;
        }
    }
}
