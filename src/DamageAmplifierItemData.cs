using UnityEngine;

/// <summary>
/// Damage amplifier item data.
/// </summary>
[CreateAssetMenu(menuName = "FPS/Data/Items/DamageAmplifierItemData", fileName = "DamageAmplifierItemData", order = 0)]
public class DamageAmplifierItemData : ItemData
{
    /// <summary>
    /// Damage multiplier.
    /// </summary>
    public float DamageMultiplier => m_DamageMultiplier;
    [SerializeField]
    private float m_DamageMultiplier = 1.0f;
}
