/*
 * Each frame m_IsOn is derived from the power level: on for any level above 0, off at 0.
 */
using UnityEngine;

public class PowerGenerator : MonoBehaviour
{
    public bool m_IsOn = true;

    [Range(0, 1)]
    public float m_PowerLevel = 1;



    private void Update()
    {
        m_IsOn = m_PowerLevel > 0 ? true : false;
    }
}
