/*
 * Handles a lost connection. It clears GameManager.Begin while open and sets it back on either way
 * out. Confirm asks NetworkDataManager to continue connecting and hides the manual-connection
 * panel; Cancel enters LoginStatus and closes. ShowManualConnectionBG and ShowDisconnect both only
 * reveal that panel.
 */
using UnityEngine;

public class DisconnectWindow : UIWindowBase
{
    public static DisconnectWindow m_Instance;

    private void Awake()
    {
        m_Instance = this;
    }

    public override void OnOpen()
    {
        GameManager.Instance.Begin = false;
        InitEvent();
        Translate();
    }

    void Translate()
    {
        GetText("AutoText").text = GameManager.Instance.GetLanguageByString("Notice_10004");
        GetText("ManuaText").text = GameManager.Instance.GetLanguageByString("Notice_10005");
        GetText("ConfirmBtnText").text = GameManager.Instance.GetLanguageByString("BuildTips_10004");
        GetText("CancelBtnText").text = GameManager.Instance.GetLanguageByString("BuildTips_10005");
    }

    void InitEvent()
    {
        AddOnClickListener("ConfirmBtn", OnClickConfirmBtn);
        AddOnClickListener("CancelBtn", OnClickCancelBtn);
    }

    /// <summary>
    /// The params array is ignored; the signature lets it be passed where arguments are supplied.
    /// </summary>
    public void CloseGameUI(params object[] args)
    {
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this,true, (UIWindowBase UI, object[] objs)=>
        {
            UIManager.DestroyUI(this);
        });
    }

    void OnClickConfirmBtn(InputUIOnClickEvent e)
    {
        // The panel is hidden right after reconnection starts; ShowManualConnectionBG or
        // ShowDisconnect shows it again.
        NetworkDataManager.Instance.ContinueConnect();
        GetGameObject("ManualConnectionBG").SetActive(false);
    }

    void OnClickCancelBtn(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.EnterStatus<LoginStatus>(true);
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public void ShowManualConnectionBG()
    {
        GetGameObject("ManualConnectionBG").SetActive(true);
    }

    public void ShowDisconnect()
    {
        GetGameObject("ManualConnectionBG").SetActive(true);
    }
}
