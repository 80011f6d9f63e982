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
        // Shows every language's text, one per line; the field keeps its previous text if none is
        // found.
        List<string> txt = TextManager.GetAll(m_Key);
        if (txt.Count > 0) m_TextField.text = txt[0];
        if (txt.Count > 1)
        {
            for (int i = 1; i < txt.Count; i++)
            {
                m_TextField.text += "\n" + txt[i];
            }
        }
    }
}
