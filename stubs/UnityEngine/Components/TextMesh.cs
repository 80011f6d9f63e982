// Stand-in for the Unity engine (UnityEngine.TextMesh): 3D text that is not drawn; it holds its text.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private bool m_RichText = true;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public bool richText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }
    }
}
