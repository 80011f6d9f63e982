/*
 * Tracks a weapon's current spread. It starts at the minimum spread and grows toward the maximum
 * by one step per Add. Reset returns it to the minimum. GetRandom samples the current spread and
 * scales it down. The constructor with arguments stores the given spreads and calls Reset. The
 * empty constructor leaves the current spread at a fresh WeaponSpread.
 */
using UnityEngine;

namespace FPS
{
    public class WeaponSpreadPattern
    {
        public WeaponSpread m_SpreadMin = new WeaponSpread();
        public WeaponSpread m_SpreadMax = new WeaponSpread();
        public WeaponSpread m_SpreadAdd = new WeaponSpread();

        public WeaponSpread m_SpreadCurrent = new WeaponSpread();

        public WeaponSpreadPattern()
        {

        }

        public WeaponSpreadPattern(WeaponSpread min, WeaponSpread max, WeaponSpread add)
        {
            m_SpreadMin = min;
            m_SpreadMax = max;
            m_SpreadAdd = add;

            Reset();
        }

        public void Reset()
        {
            // Copies the min values edge by edge into the current spread object, so Add changes
            // the current spread but never the min.
            m_SpreadCurrent.Horizontal.Min = m_SpreadMin.Horizontal.Min;
            m_SpreadCurrent.Horizontal.Max = m_SpreadMin.Horizontal.Max;
            m_SpreadCurrent.Vertical.Min = m_SpreadMin.Vertical.Min;
            m_SpreadCurrent.Vertical.Max = m_SpreadMin.Vertical.Max;
        }

        public void Add()
        {
            // Min edges are negative and grow downward; MoveTowards picks the direction, so the
            // step is the add's size; e.g. -1 toward -3 with add 0.5 (or -0.5) gives -1.5.
            m_SpreadCurrent.Horizontal.Min = Mathf.MoveTowards(m_SpreadCurrent.Horizontal.Min, m_SpreadMax.Horizontal.Min, Mathf.Abs(m_SpreadAdd.Horizontal.Min));
            // Max edges use the add value as given, e.g. 1 toward 3 with add 0.5 gives 1.5. The
            // add must not be negative, since MoveTowards with a negative step moves away from the
            // target.
            m_SpreadCurrent.Horizontal.Max = Mathf.MoveTowards(m_SpreadCurrent.Horizontal.Max, m_SpreadMax.Horizontal.Max, m_SpreadAdd.Horizontal.Max);

            m_SpreadCurrent.Vertical.Min = Mathf.MoveTowards(m_SpreadCurrent.Vertical.Min, m_SpreadMax.Vertical.Min, Mathf.Abs(m_SpreadAdd.Vertical.Min));
            m_SpreadCurrent.Vertical.Max = Mathf.MoveTowards(m_SpreadCurrent.Vertical.Max, m_SpreadMax.Vertical.Max, m_SpreadAdd.Vertical.Max);
        }

        public Vector3 GetRandom()
        {
            // Scales the sample down, e.g. a sampled component of 2 becomes 0.1.
            return m_SpreadCurrent.GetRandom() * 0.05f;
        }
    }
}
