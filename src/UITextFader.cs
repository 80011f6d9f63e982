/*
 * Each frame, copies the base fader's m_Alpha into a Text component's colour and keeps its RGB;
 * the Text defaults to the one on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextFader : UIFader
{
    public Text m_TextField;

    protected override void Awake()
    {
        base.Awake();

        if (m_TextField == null)
        {
            m_TextField = GetComponent<Text>();
        }
    }

    protected override void Update()
    {
        base.Update();

        Color color = m_TextField.color;
        color.a = m_Alpha;

        m_TextField.color = color;
    }
}
