/*
 * Applies the alpha computed by UIFader to a CanvasGroup, and switches the group's input handling
 * as the fader is shown or hidden.
 */
using UnityEngine;

public class UICanvasFader : UIFader
{
    #region References

    public CanvasGroup m_CanvasGroup;

    #endregion References

    #region Unity Event Functions

    protected override void Awake()
    {
        base.Awake();

        if (m_CanvasGroup == null)
        {
            // A CanvasGroup is looked up and added if missing, so later member calls never hit a
            // null group.
            m_CanvasGroup = GetComponent<CanvasGroup>();
        }

        if (m_CanvasGroup == null)
        {
            m_CanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Alpha is copied at the physics rate, while the base class moves m_Alpha every rendered
        // frame.
        m_CanvasGroup.alpha = m_Alpha;
    }

    #endregion Unity Event Functions

    #region Public Functions

    public override void Show(float fadeSpeed = FADE_SPEED)
    {
        base.Show(fadeSpeed);

        // Input is enabled as soon as the fade-in starts, while the group is still transparent.
        m_CanvasGroup.interactable = true;
        m_CanvasGroup.blocksRaycasts = true;
    }

    public override void Hide(float fadeSpeed = FADE_SPEED)
    {
        base.Hide(fadeSpeed);

        // Input is disabled right away, while the group is still visible and fading out.
        m_CanvasGroup.interactable = false;
        m_CanvasGroup.blocksRaycasts = false;
    }

    #endregion Public Functions
}
