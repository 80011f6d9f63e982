using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Restores Value points (health or armor); with Overcharge it may go past the normal maximum.
    /// </summary>
    public abstract class RestorePickupData : PickupData
    {
        public int Value => m_Value;
        [SerializeField]
        private int m_Value = 25;

        public bool Overcharge => m_Overcharge;
        [SerializeField]
        private bool m_Overcharge = false;
    }
}
