/*
 * Scene singleton holding four sizes of health pickup prefab and a generic Get that takes a key
 * and outputs a prefab.
 */
using FPS.Events;
using UnityEngine;

namespace FPS
{
    public class PrefabsManager : Singleton<PrefabsManager>
    {
        [SerializeField] private Pickup m_HealthPickupSmall;
        [SerializeField] private Pickup m_HealthPickupMedium;
        [SerializeField] private Pickup m_HealthPickupLarge;
        [SerializeField] private Pickup m_HealthPickupMega;
        
        public bool Get<TKey, TValue>(TKey key, out TValue prefab)
        {
            // The out parameter is assigned before returning, as C# requires.
            prefab = default;
            return false;
        }

    }
}
