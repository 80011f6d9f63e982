/*
 * Fills a UI Text with the text for m_Key in every configured language, one per line, at start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITextHandler : MonoBehaviour
{
    public Text m_TextField;
    public string m_Key;

    // Use this for initialization

    void Start()
    {
        List<string> texts = TextManager.GetAll(m_Key);
        // If no language has the key, the field keeps its existing text.
        if (texts.Count > 0) m_TextField.text = texts[0];
        if (texts.Count > 1)
        {
            for (int i = 1; i < texts.Count; i++)
            {
                m_TextField.text += "\n" + texts[i];
            }
        }
    }
}
