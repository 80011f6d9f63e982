using UnityEngine;

/// <summary>
/// Holds the path of the editor gizmo icon drawn for its object. Gizmos are only drawn in the
/// editor, so outside it the path is only kept.
/// </summary>
public class GizmosDrawIcon : MonoBehaviour
{
    [SerializeField] private string m_IconPath = string.Empty;

    public void Set(string iconPath)
    {
        m_IconPath = iconPath;
    }
}
