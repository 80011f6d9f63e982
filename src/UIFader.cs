/*
 * Fades a value: each frame, m_Alpha moves toward m_TargetAlpha at a constant rate. Show and Hide
 * only set the target and the rate, and subclasses read m_Alpha to apply it.
 */
using UnityEngine;

public class UIFader : MonoBehaviour
{
    protected const float FADE_SPEED = 3.0f;

    public float m_Alpha = 0.0f;
    public float m_TargetAlpha = 0.0f;

    float m_FadeSpeed = FADE_SPEED;

    #region Unity Event Functions

    protected virtual void Awake()
    {

    }

    protected virtual void Update()
    {
        // With speed 3 at 60 fps, alpha changes by 0.05 per frame, so a full fade from 0 to 1
        // takes about a third of a second.
        m_Alpha = Mathf.MoveTowards(m_Alpha, m_TargetAlpha, m_FadeSpeed * Time.deltaTime);
    }

    protected virtual void FixedUpdate()
    {

    }

    #endregion Unity Event Functions

    #region Public Functions

    public virtual void Show(float fadeSpeed = FADE_SPEED) 
    { 
        m_FadeSpeed = fadeSpeed; 
        m_TargetAlpha = 1.0f; 
    }
    
    public virtual void Hide(float fadeSpeed = FADE_SPEED)
    { 
        m_FadeSpeed = fadeSpeed; 
        m_TargetAlpha = 0.0f; 
    }

    #endregion Public Functions
}
