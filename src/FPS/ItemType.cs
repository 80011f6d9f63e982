using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Kind of item the player can hold (e.g. Key, KeyCard). Its name is the text key shown in the
    /// HUD and in "required" messages.
    /// </summary>
    [CreateAssetMenu(fileName = "ItemType", menuName = "FPS/Pickups/Item Type", order = 0)]
    public class ItemType : ScriptableObject
    {
        /// <summary>
        /// Handler prefab copied onto the player when the item is picked up; none for plain items
        /// such as keys.
        /// </summary>
        public ItemHandler Handler => m_Handler;
        [SerializeField]
        private ItemHandler m_Handler = null;
    }
}
