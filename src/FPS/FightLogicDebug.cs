/*
 * Adds the FightLogic's health in green and armor in blue, as one two-line rich-text entry, after
 * DebugText's own per-frame Update.
 */
using UnityEngine;

namespace FPS
{
    public class FightLogicDebug : DebugText
    {
        [SerializeField]
        private FightLogic m_FightLogic = default;

        private void Reset()
        {
            m_FightLogic = GetComponent<FightLogic>();
        }
        protected override void Update()
        {
            base.Update();

            Add($"<color=#0F0>{m_FightLogic.Health}</color>\n<color=#00F>{m_FightLogic.Armor}</color>",
                true);
        }
    }
}
