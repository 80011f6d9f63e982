using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FPS Player Controller UI for the FPS Engine.
/// </summary>
public class FPSPlayerControllerUI : Singleton<FPSPlayerControllerUI>
{
    /// <summary>
    /// Player HUD.
    /// </summary>
    public FPSPlayerHUDUI m_HUDUI;

    /// <summary>
    /// Player UI Canvas.
    /// </summary>
    public GameObject m_Canvas;

    #region === UNITY ===

    /// <summary>
    /// The canvas is activated in Awake so HUD objects under it can initialise.
    /// </summary>
    private void Awake()
    {
        m_Canvas.SetActive(true);
    }

    #endregion
}
