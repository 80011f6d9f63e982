using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FPS
{
    /// <summary>
    /// Shows the most recent game log lines, newest last; older lines drop out once there are more
    /// than the maximum.
    /// </summary>
    public class GameLogUI : MonoBehaviour
    {
        [SerializeField] private Text m_Text;
        [SerializeField, Min(1)] private int m_MaxLines = 8;

        private List<string> m_LineList = new List<string>();

        public void Add(string line)
        {
            m_LineList.Add(line);
            while (m_LineList.Count > m_MaxLines)
            {
                m_LineList.RemoveAt(0);
            }

            m_Text.text = string.Join("\n", m_LineList);
        }
    }
}
