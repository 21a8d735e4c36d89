// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the scene's event system; input comes from PointerInput.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_Current;

        // A scene with UI always has an event system, so one is made when none is alive.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        // True while a PointerInput gesture holds the pointer over a UI object (there is one pointer).
        public bool IsPointerOverGameObject()
        {
            return PointerInput.OverUI != null;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return IsPointerOverGameObject();
        }

        private void OnEnable()
        {
            s_Current = this;
        }

        private void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }
    }
}
