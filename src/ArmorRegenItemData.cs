using UnityEngine;

/// <summary>
/// Armor regeneration item data.
/// </summary>
[CreateAssetMenu(menuName = "FPS/Data/Items/ArmorRegenItemData", fileName = "ArmorRegenItemData", order = 0)]
public class ArmorRegenItemData : ItemData
{
    /// <summary>
    /// Speed to regenerate armor.
    /// </summary>
    public float RegenSpeed => m_RegenSpeed;
    [SerializeField]
    private float m_RegenSpeed = 1.0f;
}
