/*
 * Pins screen-space UI markers over moving world objects: native toggles, item-name labels, NPC
 * and monster dialogue bubbles, a collection name, a long-press progress ring and a ring of
 * carrier buttons. OnEnable subscribes each handler to a GlobalEvent and OnDisable removes them,
 * so the window reacts only while enabled. Create handlers clone the "Button" or "Name" template
 * under "root" and store the clone in ToggleDic under the world object's name. Update then matches
 * that name against objects tagged "Natives" or "Item" and moves each matching entry. Every
 * placement projects a world point to the screen with Camera.main, then maps it into the marker
 * parent's local space through the UI camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class AboriginalNativesWindow : UIWindowBase
{
    /// <summary>
    /// Shared by native toggles (which carry a NativesItem) and item-name labels; a key must equal
    /// the world object's name, or Update never moves that entry.
    /// </summary>
    public Dictionary<string, GameObject> ToggleDic = new Dictionary<string, GameObject>();
    public RectTransform LongPressTF;
    public Image LongPressImg;
    /// <summary>
    /// InitCarrierBtn indexes entries 0 to 2 directly, so at least three buttons must be assigned.
    /// </summary>
    public List<RectTransform> CarrierBtns;
    /// <summary>
    /// Anchored positions for the three carrier buttons when not riding: one straight above and two
    /// to the sides at ±182.
    /// </summary>
    private UnityEngine.Vector2[] vercter3 = new Vector2[3]
    {
       new Vector2 (0,260),
       new Vector2 (182,200),
        new Vector2 (-182,200)
    };
    /// <summary>
    /// Anchored positions for the two buttons left when riding, placed side by side at ±100.
    /// </summary>
    private UnityEngine.Vector2[] vercter2 = new Vector2[2]
    {
       new Vector2 (-100,240),
       new Vector2 (100,240)
    };
    /// <summary>
    /// Reloaded on every enable; InitCarrierBtn takes its "Ride" and "GetDown" sprites from it.
    /// </summary>
    private SpriteAtlas BtnAtlas;

    private void OnEnable()
    {
        // Any event added here must also be removed in OnDisable. Both kinds of destroy event go
        // to DestoryItem, since toggles and name labels share one dictionary.
        GlobalEvent.AddEvent(UIEventType.CreateNativeToggle, CreateItem);//生成Item
        GlobalEvent.AddEvent(UIEventType.DestoryNativeToggle, DestoryItem);//移除Item
        GlobalEvent.AddEvent(UIEventType.CreateItemName, CreateItemName);//生成物品名称Item
        GlobalEvent.AddEvent(UIEventType.DestoryItemName, DestoryItem);//移除物品名称Item
        GlobalEvent.AddEvent(UIEventType.ShowNativeDialogue, ShowNativeDialogue);//显示原生名称Item
        GlobalEvent.AddEvent(UIEventType.HiddleNativeDialogue, HiddleNativeDialogue);//隐藏原生名称Item

        GlobalEvent.AddEvent(UIEventType.ShowCollectionName, ShowCollectionName);//显示名称Item
        GlobalEvent.AddEvent(UIEventType.HiddleCollectionName, HiddleCollectionName);//隐藏名称Item

        GlobalEvent.AddEvent(UIEventType.ShowMonsterDialogue, ShowMonsterDialogue);//显示怪物名称Item
        GlobalEvent.AddEvent(UIEventType.HiddleMonsterDialogue, HiddleMonsterDialogue);//隐藏怪物名称Item
        GlobalEvent.AddEvent(UIEventType.LongPress, LongPress);//长按摧毁
        GlobalEvent.AddEvent(UIEventType.DestoryAllNativeToggle, DesAllItem);//移除所有Item
        GlobalEvent.AddEvent(UIEventType.ShowNativeGuide, ShowNativeGuide);//显示原生引导
        GlobalEvent.AddEvent(UIEventType.HideNativeGuide, HideNativeGuide);//隐藏原生引导
        GlobalEvent.AddEvent(UIEventType.ShowCarrier, ShowCarrier);//显示载具
        GlobalEvent.AddEvent(UIEventType.HideCarrier, HideCarrier);//隐藏载具
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);//关闭游戏界面
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("TimeBackIcon");
    }

    void Start()
    {
        // Listener names must match child objects of this window.
        AddOnClickListener("RecoveryBtn", OnClickRecoveryBtn);
        AddOnClickListener("RideBtn", OnClickRideBtn);
        AddOnClickListener("StoreRoomBtn", OnClickStoreRoomBtn);
    }

    /// <summary>
    /// Expects current and total progress as boxed floats plus the target Transform; empty args
    /// hide the ring. Example: args 3 and 10 give Progress 0.3, so fillAmount is 0.7 and the ring
    /// is shown at scale 1. From Progress 0.7 upward the scale is left as it is.
    /// </summary>
    private void LongPress(params object[] args)
    {
        if (args.Length!=0)
        {
            float Progress = (float)args[0] / (float)args[1];
            LongPressImg.fillAmount = 1-Progress;
            Transform obj = args[2] as Transform;

            Vector2 localPoint = Vector2.zero;
            // World to screen with the scene camera, then screen to the parent's local space with
            // the UI camera.
            Vector2 viewPos = Camera.main.WorldToScreenPoint(obj.transform.position);

            RectTransformUtility.ScreenPointToLocalPointInRectangle(LongPressTF.parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
            LongPressTF.anchoredPosition3D = localPoint;
            if (Progress<0.7f)
            {
                 LongPressTF.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            LongPressTF.localScale = new Vector3(0, 0, 0);
        }
      
    }

    /// <summary>
    /// Every entry, name labels included, must have a "Guide" child, or Find returns null and the
    /// next line throws; the marker is shown at half scale.
    /// </summary>
    private void ShowNativeGuide(params object[] args)
    {
        foreach (var item in ToggleDic.Values)
        {
            item.transform.Find("Guide").localScale = new Vector3(0.5f, 0.5f, 0.5f);
            item.transform.Find("Guide").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides through scale, not SetActive, so the marker stays active. Entries without a
    /// NativesItem (the item-name labels) are passed by.
    /// </summary>
    private void HideNativeGuide(params object[] args)
    {
        foreach (var item in ToggleDic.Values)
        {
            if (item.GetComponent<NativesItem>() == null)
                continue;
            item.transform.Find("Guide").localScale = new Vector3(0, 0, 0);
            // Also hides the recruit pointer that NativesItem.OnBtnClick shows during the guide.
            item.GetComponent<NativesItem>().RecruitGuide.localScale=new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Sets the button captions, then lays out the buttons to match the current ride state.
    /// </summary>
    private void ShowCarrier(params object[] args)
    {
        GetGameObject("Carrier").SetActive(true);
        GetText("RecoveryText").text = GameManager.Instance.GetLanguageByString("ButVehicle_1001");
        GetText("StoreroomText").text = GameManager.Instance.GetLanguageByString("ButVehicle_1003");
        InitCarrierBtn();
    }

    /// <summary>
    /// Refused with a 3-second notice when a carrier is current and CurSelfChequerCount is above
    /// zero. Otherwise the current carrier is cleared and the carrier is hidden.
    /// </summary>
    private void OnClickRecoveryBtn(InputUIOnClickEvent inputEvent)
    {
        if (!string.IsNullOrEmpty(GameManager.Instance.carrierData.CurCarrier)
            &&GameManager.Instance.carrierData.CurSelfChequerCount>0)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10012"), 3f,false);
        }
        else
        {
            GameManager.Instance.carrierData.CurCarrier = null;
            GameManager.Instance.player.IsClickCarrier = false;
            GameManager.Instance.HideCarrier();
        }
    }

    /// <summary>
    /// Toggles riding. Dismounting clears isRide, gets down, cancels the carrier, resets navmesh
    /// speed and clears isInitialCarrier. Mounting is left to PlayerRide. In both cases the click
    /// flag is cleared.
    /// </summary>
    private void OnClickRideBtn(InputUIOnClickEvent inputEvent)
    {       
        if (GameManager.Instance.carrierData.isRide)
        {
            GameManager.Instance.carrierData.isRide = false;
            GameManager.Instance.GetDownCarrier();
            GameManager.Instance.player.CancelCarrier(true);
            GameManager.Instance.player.SetNavMeshSpeed();
            GameManager.Instance.carrierData.isInitialCarrier = false;
        }
        else
        {
            GameManager.Instance.player.PlayerRide();
        }
        GameManager.Instance.player.IsClickCarrier = false;
    }

    private void OnClickStoreRoomBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.player.IsClickCarrier = false;
        // The backpack is opened by whatever listens to this event, not by this window.
        GlobalEvent.DispatchEvent(UIEventType.OpenCarrierBackpack);
    }

    private void HideCarrier(params object[] args)
    {
        GetGameObject("Carrier").SetActive(false);
    }

    /// <summary>
    /// Riding puts buttons 0 and 1 at the two-slot positions, hides button 2 and shows the get-down
    /// sprite. Not riding puts all three in the fan with the ride sprite, which also re-activates
    /// button 2.
    /// </summary>
    public void InitCarrierBtn()
    {
        if (GameManager.Instance.carrierData.isRide)
        {
            for (int i = 0; i < vercter2.Length; i++)
            {                
                CarrierBtns[i].gameObject.SetActive(true);
                CarrierBtns[i].anchoredPosition = vercter2[i];
            }
            CarrierBtns[2].gameObject.SetActive(false);
            GetImage("RideBtn").sprite= BtnAtlas.GetSprite("GetDown");
        }
        else
        {
            for (int i = 0; i < vercter3.Length; i++)
            {
                CarrierBtns[i].gameObject.SetActive(true);
                CarrierBtns[i].anchoredPosition = vercter3[i];
            }
            GetImage("RideBtn").sprite = BtnAtlas.GetSprite("Ride");
        }

    }

    /// <summary>
    /// args[0] is the display string and args[1] a boxed Vector3 world position.
    /// </summary>
    private void ShowCollectionName(params object[] args)
    {
        GetGameObject("Collection").gameObject.SetActive(true);
        GetText("CollectionName").text = (string)args[0];
        Vector2 localPoint = Vector2.zero;
        Vector2 viewPos = Camera.main.WorldToScreenPoint((Vector3)args[1]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("Collection").parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
        GetGameObject("Collection").GetComponent<RectTransform>().anchoredPosition3D = localPoint;
    }

    void HiddleCollectionName(params object[] args)
    {
        GetGameObject("Collection").gameObject.SetActive(false);
    }
    private void HiddleNativeDialogue(params object[] args)
    {
        GetGameObject("NPCDialogue").gameObject.SetActive(false);
    }

    /// <summary>
    /// args[0] is a boxed Vector3 world position and args[1] a dialog table key. The bubble's first
    /// child Text gets the localized string for that row's m_TID.
    /// </summary>
    private void ShowNativeDialogue(params object[] args)
    {
        GetGameObject("NPCDialogue").gameObject.SetActive(true);
        GetGameObject("NPCDialogue").transform.GetChild(0).GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData((string)args[1]).m_TID);
        Vector2 localPoint = Vector2.zero;
        Vector2 viewPos = Camera.main.WorldToScreenPoint((Vector3)args[0]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("NPCDialogue").parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
        GetGameObject("NPCDialogue").GetComponent<RectTransform>().anchoredPosition3D = localPoint;
    }

    private void HiddleMonsterDialogue(params object[] args)
    {
        GetGameObject("MonsterDialogue").gameObject.SetActive(false);
    }

    /// <summary>
    /// Same layout and argument order as ShowNativeDialogue, applied to the monster bubble.
    /// </summary>
    private void ShowMonsterDialogue(params object[] args)
    {
        GetGameObject("MonsterDialogue").gameObject.SetActive(true);
        GetGameObject("MonsterDialogue").transform.GetChild(0).GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData((string)args[1]).m_TID);
        Vector2 localPoint = Vector2.zero;
        Vector2 viewPos = Camera.main.WorldToScreenPoint((Vector3)args[0]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("MonsterDialogue").parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
        GetGameObject("MonsterDialogue").GetComponent<RectTransform>().anchoredPosition3D = localPoint;
    }

    /// <summary>
    /// ExitAnim calls this directly as well, so the handlers are removed before the exit animation
    /// starts.
    /// </summary>
    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.CreateNativeToggle, CreateItem);
        GlobalEvent.RemoveEvent(UIEventType.DestoryNativeToggle, DestoryItem);
        GlobalEvent.RemoveEvent(UIEventType.DestoryAllNativeToggle, DesAllItem);
        GlobalEvent.RemoveEvent(UIEventType.CreateItemName, CreateItemName);
        GlobalEvent.RemoveEvent(UIEventType.DestoryItemName, DestoryItem);
        GlobalEvent.RemoveEvent(UIEventType.ShowNativeDialogue, ShowNativeDialogue);
        GlobalEvent.RemoveEvent(UIEventType.HiddleNativeDialogue, HiddleNativeDialogue);
        GlobalEvent.RemoveEvent(UIEventType.ShowMonsterDialogue, ShowMonsterDialogue);
        GlobalEvent.RemoveEvent(UIEventType.HiddleMonsterDialogue, HiddleMonsterDialogue);
        GlobalEvent.RemoveEvent(UIEventType.LongPress, LongPress);
        GlobalEvent.RemoveEvent(UIEventType.ShowNativeGuide, ShowNativeGuide);
        GlobalEvent.RemoveEvent(UIEventType.HideNativeGuide, HideNativeGuide);

        GlobalEvent.RemoveEvent(UIEventType.ShowCollectionName, ShowCollectionName);
        GlobalEvent.RemoveEvent(UIEventType.HiddleCollectionName, HiddleCollectionName);
        GlobalEvent.RemoveEvent(UIEventType.ShowCarrier, ShowCarrier);
        GlobalEvent.RemoveEvent(UIEventType.HideCarrier, HideCarrier);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Hides the bubbles and collection name, then destroys every toggle and label.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        GetGameObject("NPCDialogue").gameObject.SetActive(false);
        GetGameObject("MonsterDialogue").gameObject.SetActive(false);
        GetGameObject("Collection").gameObject.SetActive(false);
        GetGameObject("Collection").gameObject.SetActive(false);
        DesAllItem();

    }
    /// <summary>
    /// The loop only reads the dictionary, and Clear runs after it, so enumeration is never
    /// disturbed. Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    private void DesAllItem(params object[] args)
    {
        foreach (var toggle in ToggleDic)
        {
            Destroy(ToggleDic[toggle.Key]);
        }
        ToggleDic.Clear();
    }

    /// <summary>
    /// args[0] is converted to a string key; a key that is not present is ignored.
    /// </summary>
    private void DestoryItem(params object[] args)
    {
        if (ToggleDic.ContainsKey(Convert.ToString(args[0])))
        {
            Destroy(ToggleDic[Convert.ToString(args[0])]);
            ToggleDic.Remove(Convert.ToString(args[0]));
        }
    }

    /// <summary>
    /// args[0] is the world object's id, which becomes the object name and key; args[1] is a boxed
    /// NPCType handed to NativesItem. A repeated key overwrites the stored reference, so the
    /// dictionary keeps one object per name.
    /// </summary>
    private void CreateItem(params object[] args)
    {
        GameObject obj = GameObjectManager.CreateGameObject(GetGameObject("Button"), GetGameObject("root"));
        obj.transform.localScale = Vector3.one;
        obj.name = Convert.ToString(args[0]);
        obj.GetComponent<NativesItem>().InitItem(obj.name, (NPCType)args[1]);
        if (ToggleDic.ContainsKey(obj.name))
        {
            ToggleDic[obj.name] = obj;
        }
        else
        {
            ToggleDic.Add(obj.name, obj);
        }
    }

    private void CreateItemName(params object[] args)
    {
        GameObject obj1 = GameObjectManager.CreateGameObject(GetGameObject("Name"), GetGameObject("root"));
        obj1.transform.localScale = Vector3.one;
        obj1.name = Convert.ToString(args[0]);
        // Label reads "name x count" from args[1] and args[4]; args[3] must be an
        // ItemTableGenerate row.
        obj1.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0} x {1}",args[1],args[4]);

        // Only while the novice guide for the current archive is unfinished. At step Task00504
        // only the item keyed Amg301004 gets the guide marker; at Task00809 every label gets it.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData Task = GameManager.Instance.GuideData.Task;
            if (Task != null && Task.CurGuideID == "Task00504")
            {
                if ((args[3] as ItemTableGenerate).m_key == "Amg301004")
                {
                    obj1.transform.Find("Guide").gameObject.SetActive(true);
                }
            }
            else if (Task != null && Task.CurGuideID == "Task00809")
            {
                obj1.transform.Find("Guide").gameObject.SetActive(true);
            }
        }

        // Checked regardless of guide progress, so this item key always shows its marker.
        if ((args[3] as ItemTableGenerate).m_key=="Amg401000")
        {
            obj1.transform.Find("Guide").gameObject.SetActive(true);
        }

        if (ToggleDic.ContainsKey(obj1.name))
        {
            ToggleDic[obj1.name] = obj1;
        }
        else
        {
            ToggleDic.Add(obj1.name, obj1);
        }
    }

    // Update is called once per frame
    public void Update()
    {

        // Searched every frame; each tagged native needs an AboriginalNatives with a NativeToggle
        // anchor, and only names present in ToggleDic are moved.
        GameObject[] native = GameObject.FindGameObjectsWithTag("Natives");
        int Nativelen = native.Length;
        if (Nativelen > 0)
        {
            for (int i = 0; i < Nativelen; i++)
            {
                if (ToggleDic.ContainsKey(native[i].name))
                {
                    Vector2 localPoint = Vector2.zero;
                    Vector2 viewPos = Camera.main.WorldToScreenPoint(native[i].GetComponent<AboriginalNatives>().NativeToggle.transform.position);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(ToggleDic[native[i].name].transform.parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
                    ToggleDic[native[i].name].transform.GetComponent<RectTransform>().anchoredPosition3D = localPoint;
                }
            }
        }

        // Same pass for tagged items, anchored on ItemInfo.Toggle.
        GameObject[] item = GameObject.FindGameObjectsWithTag("Item");
        int Itemlen = item.Length;
        if (Itemlen > 0)
        {
            for (int i = 0; i < Itemlen; i++)
            {
                if (ToggleDic.ContainsKey(item[i].name))
                {
                    Vector2 localPoint = Vector2.zero;
                    Vector2 viewPos = Camera.main.WorldToScreenPoint(item[i].GetComponent<ItemInfo>().Toggle.transform.position);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(ToggleDic[item[i].name].transform.parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
                    ToggleDic[item[i].name].transform.GetComponent<RectTransform>().anchoredPosition3D = localPoint;
                }
            }
        }


        // The carrier buttons follow carrierObj only while the "Carrier" group is active.
        if (GetGameObject("Carrier").activeSelf)
        {
            Vector2 localPoint = Vector2.zero;
            Vector2 viewPos = Camera.main.WorldToScreenPoint(GameManager.Instance.carrierObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetGameObject("Carrier").transform.parent.GetComponent<RectTransform>(), viewPos, GameManager.Instance.UICamera, out localPoint);
            GetGameObject("Carrier").GetComponent<RectTransform>().anchoredPosition3D = localPoint;
        }
    }

    /// <summary>
    /// The base animation runs as its own coroutine; this one waits a single end-of-frame and does
    /// not wait for it to finish.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Handlers are removed first, so no events reach the window while it leaves. The UI is
    /// destroyed one frame after the base exit animation starts.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        OnDisable();
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
        UIManager.DestroyUI(this);
    }

}
