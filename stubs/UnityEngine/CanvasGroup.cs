// Stand-in for UnityEngine.CanvasGroup (Unity UI module): alpha and the raycast/interactable switches PointerInput and Selectable honour.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}
