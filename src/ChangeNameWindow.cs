/*
 * Lets the player change their nickname. The change button validates the input text and, if it
 * passes, sends a request with actionId "10023", the player id and the new name through
 * WebworkManager. Clicking the background or the close button closes the window and destroys it.
 * The click listeners are removed again in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeNameWindow : UIWindowBase
{
    public override void OnOpen()
    {
        InitEvent();
        Translate();
    }

    private void Translate()
    {
        GetText("TitleText").text = GameManager.Instance.GetLanguageByString("Name_10002");
        GetText("EnterNickNameText").text = GameManager.Instance.GetLanguageByString("Name_10009");
        GetText("NickNameLengthText").text = GameManager.Instance.GetLanguageByString("Name_10010");
        GetText("CompleteText").text = GameManager.Instance.GetLanguageByString("CookingInfo_10009");
    }

    private void InitEvent()
    {
        AddOnClickListener("BG", OnClickCloseBtn);
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("ChangeNameBtn", OnClickChangeNameBtn);
    }

    private void OnClickChangeNameBtn(InputUIOnClickEvent inputEvent)
    {
        // Empty input does nothing and shows no notice.
        if (!string.IsNullOrEmpty(GetInputField("EnterInputField").text))
        {
           //输入的NickName 长度大于6，提示无法更改名称
            if (GetInputField("EnterInputField").text.Length > 6)
            {
                // The rejection notice stays for 3 seconds, and no request is sent.
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Name_10005"), 3F);
                return;
            }
            //输入名称包含特殊符号 无法跟改名称
            if(Utils.Get(GetInputField("EnterInputField").text))
            {
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Name_10006"), 3F);
                return;
            }
            //向后台发送异步请求
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("actionId", "10023");
            data.Add("playerId", GameManager.Instance.playerId);
            data.Add("name", GetInputField("EnterInputField").text);
            Debug.Log(GetInputField("EnterInputField").text);
            WebworkManager.GetInstance().SendMsg(data);
        }
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        UIManager.CloseUIWindow<ChangeNameWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Unity calls this when the window object is destroyed, including after the close callback
    /// runs DestroyUI.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEvent();
    }

    private void RemoveEvent()
    {
        RemoveOnClickListener("BG", OnClickCloseBtn);
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        RemoveOnClickListener("ChangeNameBtn", OnClickChangeNameBtn);
    }
}
