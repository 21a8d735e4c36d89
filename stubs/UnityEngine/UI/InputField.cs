// Stand-in for UnityEngine.UI.InputField (Unity UI): holds the typed text; no on-screen keyboard.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TouchScreenKeyboardType keyboardType { get; set; }
    }
}
