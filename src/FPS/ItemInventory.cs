using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Items the player holds, counted per ItemType. FPSPlayerController.PickupItem adds an item
    /// when its pickup is taken, and its handler, if the type has one, is started on the player.
    /// </summary>
    public class ItemInventory : MonoBehaviour
    {
        private Dictionary<ItemType, int> m_ItemDict = new Dictionary<ItemType, int>();

        /// <summary>
        /// Held item types and how many of each.
        /// </summary>
        public Dictionary<ItemType, int> ItemDict => m_ItemDict;

        public bool HasItem(ItemType itemType)
        {
            return m_ItemDict.ContainsKey(itemType);
        }

        public void AddItem(ItemType itemType)
        {
            int count;
            m_ItemDict.TryGetValue(itemType, out count);
            m_ItemDict[itemType] = count + 1;

            if (itemType.Handler != null)
            {
                Instantiate(itemType.Handler, transform.position, transform.rotation, transform);
            }
        }
    }
}
