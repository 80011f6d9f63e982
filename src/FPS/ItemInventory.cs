using System.Collections.Generic;
using FPS.Events;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Items the player holds, counted per ItemType. An item is added when its pickup is taken
    /// (ItemPickupEvent with error 0), and its handler, if the type has one, is started on the
    /// player.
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

        private void OnEnable()
        {
            EventManager.PickupEvents.ItemPickupEvent += PickupEvents_ItemPickupEvent;
        }

        private void OnDisable()
        {
            EventManager.PickupEvents.ItemPickupEvent -= PickupEvents_ItemPickupEvent;
        }

        private void PickupEvents_ItemPickupEvent(ItemPickupData data, int error = 0)
        {
            if (error != 0) return;

            AddItem(data.ItemType);
        }

        private void AddItem(ItemType itemType)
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
