using UnityEngine;

/// <summary>
/// Base of the debug texts shown over objects. Subclasses Add lines in Update after calling
/// base.Update; the next Update shows them on the object's TextMesh and starts over.
/// </summary>
public class DebugText : MonoBehaviour
{
    private TextMesh m_TextMesh;
    private string m_Text = string.Empty;

    private void Awake()
    {
        m_TextMesh = GetComponent<TextMesh>();
        if (m_TextMesh != null)
        {
            m_TextMesh.richText = true;
        }
    }

    /// <summary>
    /// Shows the text gathered since the last update, then clears it.
    /// </summary>
    protected virtual void Update()
    {
        if (m_TextMesh != null)
        {
            m_TextMesh.text = m_Text;
        }
        m_Text = string.Empty;
    }

    /// <summary>
    /// Appends the text. With newLine the line ends after it; otherwise the next text follows on
    /// the same line, after a space.
    /// </summary>
    public void Add(string text, bool newLine = false)
    {
        if (m_Text.Length > 0 && !m_Text.EndsWith("\n"))
        {
            m_Text += " ";
        }
        m_Text += text;
        if (newLine)
        {
            m_Text += "\n";
        }
    }

    /// <summary>
    /// Wraps the text in a rich-text colour tag, e.g. Colorize("on", "#0f0").
    /// </summary>
    public string Colorize(string text, string color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }
}
