/*
 * Runs a manual window with four tabs, each tab button paired with a panel named Base, Monster,
 * Equip or Search. The three Old* fields record the selected tab's image, rect and type. Each tab
 * handler reads them to put the previous button back on its off sprite and move its rect under
 * "OFF". It then gives the new button its on sprite, moves it under "ON", shows the matching panel
 * and hides the other three. OnOpen must load the atlas and set these fields before the first
 * click, and the window closes through the Close button or a global CloseGameUI event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ManualWindow : UIWindowBase
{
    /// <summary>
    /// Image of the selected tab button; its sprite goes back to the off sprite when another tab is
    /// chosen.
    /// </summary>
    private Image OldBtnImg;//原来头部栏
    /// <summary>
    /// Rect of the selected tab button, moved between the "ON" and "OFF" containers on each switch.
    /// </summary>
    private RectTransform OldBtnRectTransform;

    /// <summary>
    /// Type of the selected tab; clicking the tab that matches it only plays the click sound, so
    /// the panel is not set up again.
    /// </summary>
    ManualType OldBtnType = ManualType.Collection;
    SpriteAtlas BtnAtlas;

    public override void OnOpen()
    {
        // Loaded before any handler can run, because every tab switch takes both its off and on
        // sprites from this atlas.
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
       
        InitEvent();

        // The Base tab counts as selected on open, so the first switch returns BaseBtn to its off
        // sprite and moves it out of "ON".
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform= GetRectTransform("BaseBtn");
        OldBtnType = ManualType.Collection;
        Translate();
    }

    /// <summary>
    /// 翻译
    /// </summary>
    private void Translate()
    {
        GetText("TitleName").text = GameManager.Instance.GetLanguageByString("Manual_10001");
        GetText("AllText").text = GameManager.Instance.GetLanguageByString("BaseCon_10001");
        GetText("TreeText").text = GameManager.Instance.GetLanguageByString("BaseCon_10002");
        GetText("GroundText").text = GameManager.Instance.GetLanguageByString("BaseCon_10003");
        GetText("MineralText").text = GameManager.Instance.GetLanguageByString("BaseCon_10004");

        GetText("WeaponText").text = GameManager.Instance.GetLanguageByString("EquipCon_10001");
        GetText("EquipText").text = GameManager.Instance.GetLanguageByString("EquipCon_10002");

        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
        GetText("MonsterText").text = GameManager.Instance.GetLanguageByString("Backpack_10009");
        GetText("SearchLab").text = GameManager.Instance.GetLanguageByString("Backpack_10010");
        
        // The input field's text itself is set here, so the field opens already holding this
        // localized string.
        GetInputField("InputField").text = GameManager.Instance.GetLanguageByString("Manual_10002");

        GetText("SourceText").text = GameManager.Instance.GetLanguageByString("Manual_10003");

        GetText("SearchText").text = GameManager.Instance.GetLanguageByString("Backpack_10010");

    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("BaseBtn",OnBaseBtnClick);
        AddOnClickListener("MonsterBtn",OnMonsterBtnClick);
        AddOnClickListener("EquiplBtn",OnEquiplBtnClick);

        AddOnClickListener("SearchBtn",OnSearchBtnClick);
        AddOnClickListener("Close",OnCloseClick);
        // Registered on each open; both CloseGameUI and OnCloseClick remove it again.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        // Removes itself first, so a second broadcast cannot try to close this window again.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        // Closes only while the UI registry still lists at least one ManualWindow; otherwise the
        // handler just unsubscribes.
        if (UIManager.s_UIs.ContainsKey("ManualWindow") && UIManager.s_UIs["ManualWindow"].Count != 0)
        {
            // The destroy runs in the close callback, after the close has finished.
            UIManager.CloseUIWindow(this, true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        }
    }

    private void OnCloseClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        // Unsubscribes before closing, so a later CloseGameUI broadcast does not reach the
        // destroyed window.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }  

    private void OnBaseBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Collection)
        {
            string spriteid = "";
            // OldBtnType only ever holds the four tab types set in this class, so these three
            // cases cover every tab except Base. For example, leaving Monster restores its off
            // sprite.
            switch (OldBtnType)
            {
                case ManualType.Equip:
                    spriteid = "Equipl_OFF";
                    break;
                case ManualType.Monster:
                    spriteid = "IHmicon11";
                    break;
                case ManualType.Search:
                    spriteid = "IHmicon33";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(spriteid);


            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");
            GetGameObject("Base").gameObject.SetActive(true);
            // The Base panel gets this window right after it is activated.
            GetGameObject("Base").GetComponent<BaseCon>().InitWindow(this);
            GetGameObject("Equip").gameObject.SetActive(false);
            GetGameObject("Monster").gameObject.SetActive(false);
            GetGameObject("Search").gameObject.SetActive(false);
            // The previous tab's rect moves under "OFF" before OldBtnRectTransform is reassigned;
            // in the other order the new tab would be moved instead.
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
           
            OldBtnType = ManualType.Collection;
        }
    }

    private void OnMonsterBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Monster)
        {
            string spriteid = "";
            // The guard above leaves the three other tab types, and each has a case here, so
            // spriteid is always set before it is used.
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    spriteid = "Base_OFF";
                    break;
                case ManualType.Equip:
                    spriteid = "Equipl_OFF";
                    break;
                case ManualType.Search:
                    spriteid = "IHmicon33";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(spriteid);
            OldBtnImg = GetImage("MonsterBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("IHmicon22");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(false);
            GetGameObject("Monster").gameObject.SetActive(true);
            GetGameObject("Search").gameObject.SetActive(false);
            // Called right after SetActive(true). The first time, the panel's Start and its list
            // build come after this call, so the cells it creates get this window.
            GetGameObject("Monster").GetComponent<MonsterCon>().InitWindow(this);
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("MonsterBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = ManualType.Monster;
        }
    }

    private void OnSearchBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType!=ManualType.Search)
        {
            string spriteid = "";
            // Same pattern as the other handlers: restore the previous tab's off sprite, then
            // select this one.
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    spriteid = "Base_OFF";
                    break;
                case ManualType.Equip:
                    spriteid = "Equipl_OFF";
                    break;
                case ManualType.Monster:
                    spriteid = "IHmicon11";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(spriteid);
            OldBtnImg = GetImage("SearchBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("IHmicon44");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(false);
            GetGameObject("Monster").gameObject.SetActive(false);
            GetGameObject("Search").gameObject.SetActive(true);
            // SearchCon stores this window and uses it in OnDisable to hide the tips panels.
            GetGameObject("Search").GetComponent<SearchCon>().InitWindow(this);
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("SearchBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = ManualType.Search;
        }
    }

    private void OnEquiplBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType!=ManualType.Equip)
        {
            string spriteid = "";
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    spriteid = "Base_OFF";
                    break;
                case ManualType.Monster:
                    spriteid = "IHmicon11";
                    break;
                case ManualType.Search:
                    spriteid = "IHmicon33";
                    break;
            }
            // The previous tab's button goes back to its off sprite before OldBtnImg is pointed at
            // EquiplBtn.
            OldBtnImg.sprite = BtnAtlas.GetSprite(spriteid);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(true);
            GetGameObject("Monster").gameObject.SetActive(false);
            GetGameObject("Search").gameObject.SetActive(false);
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            // Recorded last, so the next click compares against Equip.
            OldBtnType = ManualType.Equip;
        }
    }
}
