// Stand-in for UnityEngine.UI.Scrollbar (Unity UI): only assigned to ScrollRect.verticalScrollbar.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
