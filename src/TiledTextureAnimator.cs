/*
 * Plays a sprite-sheet animation by moving the UV offset of a renderer's main texture across a
 * grid of m_Columns by m_Rows cells. OnValidate derives the cell size, texture scale and last
 * frame index. Awake gives the renderer its own material copy, which OnDestroy destroys. Play
 * starts the UpdateCR coroutine, which advances one frame per interval and counts loops. Stop and
 * Pause end the coroutine, and every frame change goes through SetTextureOffset.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

public class TiledTextureAnimator : MonoBehaviour
{
    public enum Anchor
    {
        TopLeft,
        BottomLeft,
    }

    [SerializeField, Range(1, 64)] private int m_Columns = 1;
    [SerializeField, Range(1, 64)] private int m_Rows = 1;
    [SerializeField] private Anchor m_Anchor = Anchor.BottomLeft;
    [SerializeField] private bool m_AutoScaleTexture = true;

    [SerializeField, Range(1f, 60f)] private float m_FramesPerSecond = 30f;
    /// <summary>
    /// 0 loops forever; a positive value is the number of full passes before the animation stops.
    /// </summary>
    [SerializeField, MinValue(0)] private int m_Loops = 0;

    [SerializeField] private bool m_AutoPlay = true;
    [SerializeField] private bool m_ResetOnStop = true;

    [SerializeField] private bool m_Reverse = false;

    [SerializeField] private Renderer m_Renderer;

    [SerializeField, ReadOnly] private float m_FrameWidth;
    [SerializeField, ReadOnly] private float m_FrameHeight;
    
    [SerializeField, ReadOnly] private Vector2 m_Offset = Vector2.zero;

    /// <summary>
    /// Frames are numbered row by row from 0 to m_FrameLast, e.g. 0..15 for a 4x4 grid.
    /// </summary>
    [SerializeField] private int m_CurrentFrame = 0;
    [SerializeField, ReadOnly] private int m_LoopCount = 0;
    [SerializeField, ReadOnly] private int m_CurrentColumn;
    [SerializeField, ReadOnly] private int m_CurrentRow;

    [SerializeField, ReadOnly] private int m_FrameLast = 0;

    /// <summary>
    /// Marks that Awake created a material copy that OnDestroy must destroy.
    /// </summary>
    private bool m_HasMaterialInstance = false;
    
    private bool m_IsPlaying = false;

    #region Unity Event Functions

    [Button]
    private void NextFrame()
    {
        if (m_Reverse)
        {
            if(m_CurrentFrame > 0)
            {
                --m_CurrentFrame;
            }
            else
            {
                m_CurrentFrame = m_FrameLast;
            }
        }
        else
        {
            if(m_CurrentFrame < m_FrameLast)
            {
                ++m_CurrentFrame;
            }
            else
            {
                m_CurrentFrame = 0;
            }
        }

        SetTextureOffset();
    }

    private void OnValidate()
    {
        m_FrameWidth = 1.0f / m_Columns;
        m_FrameHeight = 1.0f / m_Rows;

        SetTextureScale();

        // Clamping keeps the current frame valid after the grid is shrunk in the inspector.
        m_FrameLast = m_Columns * m_Rows - 1;
        m_CurrentFrame = Mathf.Clamp(m_CurrentFrame, 0, m_FrameLast);

        if (m_Reverse)
        {
            SetTextureOffset(m_CurrentFrame);
        }
        else
        {
            SetTextureOffset(m_CurrentFrame);
        }
    }

    private void Awake()
    {
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<MeshRenderer>();
        }

        if (m_Renderer != null)
        {
            // Assigning a copy makes the later offset and scale changes affect only this renderer,
            // not every object that shares the original material.
            m_Renderer.sharedMaterial = new Material(m_Renderer.sharedMaterial);
            m_HasMaterialInstance = true;
        }
    }

    private void OnEnable()
    {
        if (m_AutoPlay)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        // Always resets on disable, whatever m_ResetOnStop says.
        Stop(true);
    }

    private void OnDestroy()
    {
        if (m_HasMaterialInstance)
        {
            Destroy(m_Renderer.sharedMaterial);
        }
    }

    #endregion Unity EvenT Functions
    
    #region Public Functions

    public void Play()
    {
        Play(m_Loops);
    }

    public void Play(int loops)
    {
        // Stopping first ends any running coroutine, so a restart does not run two updaters at
        // once.
        Stop(true);

        m_Loops = loops;
        m_LoopCount = 0;

        // Reverse playback starts from the last frame.
        m_CurrentFrame = m_Reverse ? m_FrameLast : 0;

        SetTextureOffset();

        m_IsPlaying = true;
        StartCoroutine(UpdateCR());
    }

    public void Stop()
    {
        // Whether the frame goes back to the start depends on m_ResetOnStop.
        Stop(m_ResetOnStop);
    }

    public void Stop(bool reset)
    {
        m_IsPlaying = false;

        StopAllCoroutines();

        if (reset)
        {
            m_CurrentFrame = m_Reverse ? m_FrameLast : 0;
            SetTextureOffset();
        }
    }

    /// <summary>
    /// Keeps the current frame and the loop count, so Resume continues from where playback was
    /// paused.
    /// </summary>
    public void Pause() 
    { 
        m_IsPlaying = false; 
        StopAllCoroutines(); 
    }

    public void Resume()
    {
        m_IsPlaying = true;
        StartCoroutine(UpdateCR());
    }

    IEnumerator UpdateCR()
    {
        while (m_IsPlaying)
        {
            // Waits before each step, so the first frame stays visible for one interval; at 30 fps
            // that is about 0.033 s.
            yield return new WaitForSeconds(1.0f / m_FramesPerSecond);

            if (m_Loops > 0)
            {
                // A pass is counted when the current frame is the end frame for the playback
                // direction, before it wraps. With m_Loops = 2, the first arrival raises
                // m_LoopCount to 1 and the second arrival stops the animation.
                if ((m_Reverse && m_CurrentFrame == 0) || (!m_Reverse && m_CurrentFrame == m_FrameLast))
                {
                    if (m_LoopCount < m_Loops - 1)
                    {
                        ++m_LoopCount;
                    }
                    else
                    {
                        Stop();
                        break;
                    }
                }
            }

            if (m_Reverse)
            {
                if (m_CurrentFrame > 0)
                {
                    --m_CurrentFrame;
                }
                else
                {
                    m_CurrentFrame = m_FrameLast;
                }
            }
            else
            {
                if (m_CurrentFrame < m_FrameLast)
                {
                    ++m_CurrentFrame;
                }
                else
                {
                    m_CurrentFrame = 0;
                }
            }

            SetTextureOffset();
        }

        yield return null;
    }
    
    private void SetTextureOffset()
    {
        SetTextureOffset(m_CurrentFrame);
    }
    
    private void SetTextureOffset(int frame)
    {
        m_CurrentColumn = frame % m_Columns;
        // Example: with 4 columns, frame 6 gives column 2 and row 1 through integer division.
        m_CurrentRow = Mathf.FloorToInt(frame / m_Columns);

        switch (m_Anchor)
        {
            // TopLeft counts rows from the top of the texture, while UV v grows upward; with 4
            // rows, row 0 maps to y = 3 * 0.25 = 0.75. BottomLeft uses the row directly, so row 0
            // maps to y = 0.
            case Anchor.TopLeft: m_Offset.x = (m_CurrentColumn * m_FrameWidth); m_Offset.y = ((m_Rows - 1 - m_CurrentRow) * m_FrameHeight); break;
            case Anchor.BottomLeft: m_Offset.x = (m_CurrentColumn * m_FrameWidth); m_Offset.y = (m_CurrentRow * m_FrameHeight); break;
        }

        if (m_Renderer != null)
        {
            m_Renderer.sharedMaterial.SetTextureOffset("_MainTex", m_Offset);
        }
    }

    public void SetFrame(int frame)
    {
        // Only stores the clamped index; the texture does not change until the next
        // SetTextureOffset call.
        frame = Mathf.Clamp(frame, 0, m_FrameLast);
        m_CurrentFrame = frame;
    }

    public void SetFrameLast()
    {
        m_CurrentFrame = m_FrameLast;
        SetTextureOffset();
    }

    private void SetTextureScale()
    {
        if (m_Renderer != null)
        { 
            if (m_AutoScaleTexture)
            {
                // Scales the texture so a single cell fills the surface; otherwise the whole sheet
                // is shown.
                m_Renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(1f / m_Columns, 1f / m_Rows));
            }
            else
            {
                m_Renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(1f, 1f));
            }
        }
    }

    #endregion Public Functions
}
