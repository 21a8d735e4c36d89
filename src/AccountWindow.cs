using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account panel of the login screen. When the game server accepts the login (10002) it shows the
/// account and offers to go on from the cloud save: Sure asks the server for the saved record
/// (10019, answered by 10020, which restores it) and then to enter the game (10021, answered by
/// 10022, which closes this window and enters the game). Cancel keeps the local save and only hides
/// the offer. A sign-out from the server (10018 code 7) resets the panel through the same calls.
/// </summary>
public class AccountWindow : UIWindowBase
{
    public static AccountWindow Instance;

    private bool isLogin;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public override void OnOpen()
    {
        AddOnClickListener("SureBtn", OnClickSureBtn);
        AddOnClickListener("CancleBtn", OnClickCancleBtn);
        SetAccountValue(isLogin);
    }

    /// <summary>
    /// True once the server has accepted the login; the account panel shows only then.
    /// </summary>
    public void SetAccountValue(bool value)
    {
        isLogin = value;
        GetGameObject("AccountPanel").SetActive(value);
        GetValue();
    }

    /// <summary>
    /// Fills the panel with the account the server reported at login, or clears it when signed
    /// out.
    /// </summary>
    public void GetValue()
    {
        GetText("NameText").text = isLogin ? GameManager.Instance.name : "";
        GetText("IdText").text = isLogin ? GameManager.Instance.playerId.ToString() : "";
    }

    private void OnClickSureBtn(InputUIOnClickEvent inputEvent)
    {
        if (!isLogin)
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        // The record request goes first, so the save is restored before the game is entered.
        WebworkManager.GetInstance().SendMsg(new Dictionary<string, object>
        {
            { "actionId", "10019" },
            { "playerId", GameManager.Instance.playerId },
        });
        WebworkManager.GetInstance().SendMsg(new Dictionary<string, object>
        {
            { "actionId", "10021" },
            { "playerId", GameManager.Instance.playerId },
        });
    }

    /// <summary>
    /// Hides the cloud-save offer; the window stays so a later login can show it again. Called
    /// with null by the sign-out message.
    /// </summary>
    public void OnClickCancleBtn(InputUIOnClickEvent inputEvent)
    {
        if (inputEvent != null)
        {
            GameManager.Instance.ClickButtonSFX();
        }
        GetGameObject("AccountPanel").SetActive(false);
    }

    public void CloseUI()
    {
        RemoveOnClickListener("SureBtn", OnClickSureBtn);
        RemoveOnClickListener("CancleBtn", OnClickCancleBtn);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
