// Stand-in for UnityEngine.UI.InputField (Unity UI): holds the typed text and raises onEndEdit when typing ends; no on-screen keyboard.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;

        // The Text child that shows what is typed (wired in the prefab).
        [SerializeField] private Text m_TextComponent;

        // Raised with the text once the player has typed it (not when a script sets the text).
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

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
