using UnityEngine;

/// <summary>
/// Crosshair data asset. 
/// </summary>
[CreateAssetMenu(fileName = "CrosshairData", menuName = "FPS/Player/UI/CrosshairData", order = 0)]
public class CrosshairData : ScriptableObject
{
    /// <summary>
    /// Crosshair sprite.
    /// </summary>
    public Sprite Sprite => m_Sprite;
    [SerializeField]
    private Sprite m_Sprite;

    /// <summary>
    /// Crosshair size.
    /// </summary>
    public float Size => m_Size;
    /// <summary>
    /// The slider keeps the size multiplier between 0.2 and 2.
    /// </summary>
    [SerializeField, Range(0.2f, 2.0f)]
    private float m_Size = 1.0f;
}
