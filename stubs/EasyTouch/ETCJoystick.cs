// Stand-in for ETCJoystick (EasyTouch Controls): a plain stand-in holding the joystick's state; no touch handling.
using UnityEngine;

/// <summary>
/// The on-screen joystick. The game reads whether it is dragged and the thumb's position, and
/// clears the drag/touch flags when a window takes over.
/// </summary>
public class ETCJoystick : MonoBehaviour
{
    public bool isOnDrag;
    public bool isTouch;
    public RectTransform thumb;
}
