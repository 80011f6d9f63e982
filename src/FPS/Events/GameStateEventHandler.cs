/*
 * Turns every component in m_Components off when the game state becomes Paused and back on for any
 * other state, listening only while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FPS.Events
{
    public class GameStateEventHandler : MonoBehaviour
    {
        public List<Component> m_Components = new List<Component>();

        void Start()
        {
        }

        private void OnEnable()
        {
            EventManager.GameEvents.SetGameStateEvent += GameEvents_SetGameStateEvent;
        }

        private void OnDisable()
        {
            EventManager.GameEvents.SetGameStateEvent -= GameEvents_SetGameStateEvent;
        }

        private void GameEvents_SetGameStateEvent(GameState state)
        {
            foreach (var c in m_Components)
            {
                // Only Behaviour components have an enabled flag; any other component fails the
                // cast, its name is logged instead, and the loop goes on to the next one.
                try
                {
                    ((Behaviour)c).enabled = state != GameState.Paused;
                }
                catch
                {
                    GameLog.DebugLogError(c.name);
                }
            }
        }
    }
}
