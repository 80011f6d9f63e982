/*
 * Keeps a running ammo count for one AmmoType as an asset. Init sets the count to the start
 * amount. AddAmmo raises it, capped at AmountMax only when that is above zero. GetAmmo takes out
 * as much of a request as the count covers, and HasAmmo checks whether the count is above zero or
 * covers a given amount.
 */
using UnityEngine;
using QUARILOR.Pooling;
using Sirenix.OdinInspector;

namespace FPS
{
    [CreateAssetMenu(fileName ="AmmoPool", menuName = "FPS/Weapon Controller/Ammo Pool", order = 0)]
    public class AmmoPool : ScriptableObject
    {
        [SerializeField] private AmmoType m_AmmoType;
        [SerializeField, ReadOnly] private int m_CurrentAmount;
        [SerializeField] private int m_AmountMax;
        [SerializeField] private int m_AmountStart;

        [SerializeField] private Sprite m_Sprite;

        public AmmoType AmmoType { get { return m_AmmoType; } }
        public int CurrentAmount { get { return m_CurrentAmount; } private set { m_CurrentAmount = value; } }
        public int AmountMax { get { return m_AmountMax; } private set { m_AmountMax = value; } }
        public int AmountStart { get { return m_AmountStart; } private set { m_AmountStart = value; } }

        public Sprite Sprite { get { return m_Sprite; } }

        public void Init()
        {
            m_CurrentAmount = m_AmountStart;
        }

        public bool HasAmmo()
        {
            return (m_CurrentAmount > 0);
        }

        public bool HasAmmo(int amount)
        {
            return (m_CurrentAmount >= amount);
        }

        public void AddAmmo(int amount)
        {
            if (m_AmountMax > 0)
            {
                // A positive max caps the result, e.g. 25 + 10 with max 30 gives 30. A max of zero
                // or less leaves the count uncapped.
                m_CurrentAmount = Mathf.Min((m_CurrentAmount + amount), m_AmountMax);
            }
            else
            {
                m_CurrentAmount += amount;
            }
        }

        public void AddAmmoMax()
        {
            m_CurrentAmount = AmountMax;
        }

        public int GetAmmo(int desiredAmount)
        {
            // Hands out at most what is left, e.g. a request of 10 with 4 left returns 4 and
            // leaves 0.
            var ammoGiven = Mathf.Min(desiredAmount, m_CurrentAmount);

            m_CurrentAmount -= ammoGiven;

            return ammoGiven;
        }
    }
}
