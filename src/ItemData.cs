using FPS;
using UnityEngine;

[CreateAssetMenu(menuName = "FPS/Data/Items/ItemData", fileName = "ItemData", order = 0)]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// Does the item autoactivate when picked up?
    /// </summary>
    public bool AutoActivate => m_AutoActivate;
    [SerializeField]
    private bool m_AutoActivate = true;

    /// <summary>
    /// Audio clip that plays when the item is activated.
    /// </summary>
    public AudioClip ClipOnActivate => m_ClipOnActivate;
    [SerializeField]
    private AudioClip m_ClipOnActivate;

    /// <summary>
    /// Audio clip that plays throughout the lifetime of the item - if there is any.
    /// </summary>
    public AudioClip ClipOnActive => m_ClipOnActive;
    [SerializeField]
    private AudioClip m_ClipOnActive;

    /// <summary>
    /// Audio clip that plays when the item is deactivated.
    /// </summary>
    public AudioClip ClipOnDeactivate => m_ClipOnDeactivate;
    [SerializeField]
    private AudioClip m_ClipOnDeactivate;

    /// <summary>
    /// Item life duration timer.
    /// </summary>
    public float Lifetime => m_Lifetime;
    /// <summary>
    /// Duration of the item's life, as set in the asset.
    /// </summary>
    [SerializeField]
    private float m_Lifetime;

    public bool m_Consumable;
}
