/*
 * Feeds the enemy's state plus its health and armor into DebugText after the base Update, yet
 * destroys its own GameObject whenever enabled.
 */
using UnityEngine;

namespace FPS
{
    public class EnemyDebugText : DebugText
    {
        [SerializeField]
        private Enemy m_Enemy;

        private void OnEnable()
        {
            Destroy(this.gameObject);
        }

        protected override void Update()
        {
            base.Update();

            Add(m_Enemy.State.ToString(), true);
            Add("HP: " + m_Enemy.FightLogic.Health + " * AP: " + m_Enemy.FightLogic.Armor, true);
        }
    }
}
