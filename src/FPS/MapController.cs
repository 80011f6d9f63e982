/*
 * Tracks completion statistics for one map and turns them into end-of-map percentages. Secret
 * areas are counted once in Awake. Enemy and item totals grow as spawn events arrive, while kills,
 * unlocked secrets and collected items grow through their own events. Each percentage floors the
 * ratio and reports 100 when its total is zero. Awake also schedules UpdateMapInfo one second
 * later, which fills the Inspector info box with a pickup summary.
 */
using FPS.Events;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    public class MapController : Singleton<MapController>
    {
        #region Map data

        /// <summary>
        /// The "$" prefix makes the info box show the current text of m_MapInfo.
        /// </summary>
        [InfoBox("$m_MapInfo")]
        public List<SecretArea> m_Secrets;
        /// <summary>
        /// FindObjectsOfType skips inactive objects, so secret areas that are disabled during Awake
        /// are not counted.
        /// </summary>
        public int m_SecretsTotal;
        public int m_SecretsUnlocked;
        public int m_Kills;
        /// <summary>
        /// Counted only from EnemySpawnedEvent; an enemy that never raises it is left out of the
        /// total.
        /// </summary>
        public int m_EnemiesTotal;
        public int m_ItemsCollected;
        public int m_ItemsTotal;
        private string m_MapInfo = string.Empty;

        /// <summary>
        /// Fills the pickup summary: the count and total value of the health and armor pickups.
        /// </summary>
        [Button("Update Map Info", ButtonSizes.Gigantic), GUIColor(0f, 1f, 0f, 1f)]
        private void UpdateMapInfo()
        {
            var pickups = new List<Pickup>(FindObjectsOfType<Pickup>());
            int healthPickupsCount = 0, healthTotal = 0;
            int armorPickupsCount = 0, armorTotal = 0;

            foreach (var p in pickups)
            {
                var type = p.BaseData.PickupType;
                // Pickups whose data is not RestorePickupData still count toward their type but
                // add 0 to the value.
                int value = (p.BaseData as RestorePickupData)?.Value ?? 0;
                // Matches the PickupType asset's name exactly; types with any other name are
                // ignored.
                if (type.name == "Health")
                {
                    healthPickupsCount += 1;
                    healthTotal += value;
                }
                else if (type.name == "Armor")
                {
                    armorPickupsCount += 1;
                    armorTotal += value;
                }
            }

            // Rebuilt from scratch on each call, so repeated calls do not append.
            m_MapInfo = "";
            m_MapInfo += $"\n{healthPickupsCount} health pickups / value : {healthTotal}";
            m_MapInfo += $"\n{armorPickupsCount} armor pickups / value : {armorTotal}";
        }

        #endregion

        #region Percentage
        public int SecretsEnd
        {
            get
            {
                if (m_SecretsTotal > 0)
                {
                    // Example: 2 of 3 secrets gives 66.67, which floors to 66.
                    return Mathf.FloorToInt(((float)m_SecretsUnlocked / (float)m_SecretsTotal) * 100);
                }

                // A map with no secrets reports full completion.
                return 100;
            }
        }
        #endregion

        #region BASE
        void Awake()
        {
            var secrets = new List<SecretArea>(FindObjectsOfType<SecretArea>());
            m_SecretsTotal = secrets.Count;

            // Invoke looks the method up by its string name after one second of scaled time, so
            // renaming UpdateMapInfo stops this call without a compile error.
            Invoke("UpdateMapInfo", 1f);
        }

        void Start()
        {
        }

        void OnEnable()
        {
            EventManager.GameEvents.SecretUnlockedEvent += EventManager_SecretUnlockedEvent;
            EventManager.CombatEvents.EnemyKilledEvent += CombatEvents_EnemyKilledEvent;
            EventManager.SpawnEvents.EnemySpawnedEvent += SpawnEvents_EnemySpawnedEvent;
            EventManager.SpawnEvents.PickupSpawnedEvent += SpawnEvents_PickupSpawnedEvent;
            EventManager.PickupEvents.ItemPickupEvent += PickupEvents_ItemPickupEvent;
        }

        void OnDisable()
        {
            EventManager.GameEvents.SecretUnlockedEvent -= EventManager_SecretUnlockedEvent;
            EventManager.CombatEvents.EnemyKilledEvent -= CombatEvents_EnemyKilledEvent;
            EventManager.SpawnEvents.EnemySpawnedEvent -= SpawnEvents_EnemySpawnedEvent;
            EventManager.SpawnEvents.PickupSpawnedEvent -= SpawnEvents_PickupSpawnedEvent;
            EventManager.PickupEvents.ItemPickupEvent -= PickupEvents_ItemPickupEvent;
        }
        #endregion

        #region I KILL YOU !
        void CombatEvents_EnemyKilledEvent()
        {
            m_Kills += 1;
        }

        public int KillsEnd
        {
            get
            {
                if (m_EnemiesTotal > 0)
                {
                    return Mathf.FloorToInt(((float)m_Kills / (float)m_EnemiesTotal) * 100);
                }

                return 100;
            }
        }

        // Items
        public int ItemsEnd
        {
            get
            {
                if (m_ItemsTotal > 0)
                {
                    return Mathf.FloorToInt(((float)m_ItemsCollected / (float)m_ItemsTotal) * 100);
                }

                return 100;
            }
        }

        // Events

        void EventManager_SecretUnlockedEvent(SecretArea secret)
        {
            m_SecretsUnlocked += 1;

            // Shows the message for 5 seconds on each unlock event.
            UIController.Instance.ScreenMessage("Secret area discovered", 5f);
        }

        void SpawnEvents_EnemySpawnedEvent()
        {
            m_EnemiesTotal += 1;
        }

        void SpawnEvents_PickupSpawnedEvent(PickupType pickupType)
        {
            // Only pickups whose type is named "Item" raise the item total, matching how pickups
            // are classified in UpdateMapInfo.
            if (pickupType.name == "Item")
            {
                m_ItemsTotal += 1;
            }
        }

        /// <summary>
        /// Every item taken counts, whatever its data; a refused one (nonzero error) does not.
        /// </summary>
        void PickupEvents_ItemPickupEvent(ItemPickupData data, int error = 0)
        {
            if (error == 0)
            {
                m_ItemsCollected += 1;
            }
        }
        #endregion
    }
}
