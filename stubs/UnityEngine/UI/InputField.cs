// Stand-in for UnityEngine.UI.InputField (Unity UI): holds the typed text and raises onValueChanged when it changes; no on-screen keyboard.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;

        // The Text child that shows what is typed (wired in the prefab).
        [SerializeField] private Text m_TextComponent;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        // As in Unity, a different text (typed or set by a script) notifies onValueChanged; the same text does nothing.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
                onValueChanged.Invoke(m_Text);
            }
        }

        public TouchScreenKeyboardType keyboardType { get; set; }
    }
}
