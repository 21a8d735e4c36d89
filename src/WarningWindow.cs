using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short warning. The opener fills Content in its open callback; the window closes itself after
/// ShowTime seconds. Opening it again while it shows restarts the timer.
/// </summary>
public class WarningWindow : UIWindowBase
{
    public Text Content;

    private const float ShowTime = 2f;

    public override void OnOpen()
    {
        // Invoke finds the method by name, so renaming CloseWarning breaks the timer.
        CancelInvoke("CloseWarning");
        Invoke("CloseWarning", ShowTime);
    }

    public void CloseWarning()
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
