// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                OnEnabledChanged();
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.Refresh();
                }
            }
        }

        // Stand-in hook: a module component reacting to being switched on or off.
        internal virtual void OnEnabledChanged()
        {
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject.activeInHierarchy; }
        }
    }
}
