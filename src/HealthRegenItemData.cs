using UnityEngine;

/// <summary>
/// Health regeneration item data.
/// </summary>
[CreateAssetMenu(menuName = "FPS/Data/Items/HealthRegenItemData", fileName = "HealthRegenItemData", order = 0)]
public class HealthRegenItemData : ItemData
{
    /// <summary>
    /// Speed to regenerate health.
    /// </summary>
    public float RegenSpeed => m_RegenSpeed;
    [SerializeField]
    private float m_RegenSpeed = 1.0f;
}
