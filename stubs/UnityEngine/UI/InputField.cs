// Stand-in for UnityEngine.UI.InputField (Unity UI): holds the typed text; no on-screen keyboard.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        // The Text child that shows what is typed (wired in the prefab).
        [SerializeField] private Text m_TextComponent;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
            }
        }

        public TouchScreenKeyboardType keyboardType { get; set; }
    }
}
