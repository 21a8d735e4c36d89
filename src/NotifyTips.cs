using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows GUIData's notice queues on the HUD, one notice at a time: attribute notices first, then
/// the general ones. A queued notice ages while it waits (GUIData.NoticeTick) and expires unread.
/// </summary>
public class NotifyTips : MonoBehaviour
{
    public Text NoticeText;

    /// <summary>
    /// Seconds a notice stays on screen before the next one is taken.
    /// </summary>
    private const float ShowTime = 1.8f;

    private float showLeft;

    private void Update()
    {
        GUIData.NoticeTick(Time.deltaTime);
        showLeft -= Time.deltaTime;
        if (showLeft > 0)
        {
            return;
        }
        string msg = GUIData.GetNotifyData_Attr() ?? GUIData.GetNotifyData();
        NoticeText.text = msg ?? "";
        if (msg != null)
        {
            showLeft = ShowTime;
        }
    }
}
