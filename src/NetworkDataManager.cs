/*
 * Receives every server message and connection-status change through InputManager listeners,
 * updates shared GameManager state, and refreshes whichever windows happen to be open. NetworkData
 * matches the event type string against a fixed set of codes and hands the payload to one Data_
 * handler per code; unmatched codes are dropped. Handlers read fields straight from the message
 * dictionary, so a missing required key throws instead of being skipped. Reconnection runs as a
 * repeating Invoke of Connect: ContinueConnect starts it, and a Connecting or Open status, the
 * 10108 handler or the third attempt stops it. The Closing and Closed statuses show the disconnect
 * window only while that loop is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class NetworkDataManager : MonoBehaviour {
  private int num;
  /// <summary>
  /// Counts Connect attempts since the last ContinueConnect; only ContinueConnect resets it to
  /// zero.
  /// </summary>
  private int ReconnectNum;

  #region 接收网络数据

  /// <summary>
  /// Set in Awake, so a later instance's Awake replaces an earlier one; other code reaches this
  /// component through it.
  /// </summary>
  public static NetworkDataManager Instance;

  /// <summary>
  /// Both registrations send all network messages and connection-status events to this component
  /// for its whole lifetime; nothing here removes them.
  /// </summary>
  void Awake () {
    Instance = this;
    WebworkManager.GetInstance ().NetInit ();
    InputManager.AddAllEventListener ("InputNetworkMessageEvent", NetworkData);
    InputManager.AddAllEventListener("InputNetworkConnectStatusEvent",NetworkConnectStatus);
  }

  /// <summary>
  /// Ignores the event payload and reads the socket's current ReadyState instead. Connecting and
  /// Open stop any pending retry loop. Closing and Closed show the disconnect window only when no
  /// retry loop is running, so status events that arrive during an automatic reconnect never reopen
  /// it.
  /// </summary>
  private void NetworkConnectStatus(string eventType, IInputEventBase inputEvent)
  {
      switch (WebworkManager.webSocket.ReadyState)
      {
        case WebSocketSharp.WebSocketState.Connecting:
          if (IsInvoking("Connect"))
          {
              CancelInvoke("Connect");
          }
        break;
        case WebSocketSharp.WebSocketState.Open:
          if (IsInvoking("Connect"))
          {
              CancelInvoke("Connect");
          }
        break;
        case WebSocketSharp.WebSocketState.Closing:
          if (!IsInvoking("Connect"))
          {
            if (DisconnectWindow.m_Instance != null)
            {
              DisconnectWindow.m_Instance.ShowDisconnect();
            }
            else
            {
              // The window does not exist yet, so ShowDisconnect runs in the open callback, once
              // the window instance is available.
              UIManager.OpenUIWindow("DisconnectWindow", (UI,objs) => { (UI as DisconnectWindow).ShowDisconnect(); });
            }
          }
        break;
        case WebSocketSharp.WebSocketState.Closed:
          if (!IsInvoking("Connect"))
          {
            if (DisconnectWindow.m_Instance != null)
            {
              DisconnectWindow.m_Instance.ShowDisconnect();
            }
            else
            {
              UIManager.OpenUIWindow("DisconnectWindow", (UI,objs) => { (UI as DisconnectWindow).ShowDisconnect(); });
            }
          }
        break;
      }
  }

  /// <summary>
  /// Resetting the counter makes the three-attempt limit in Connect count from zero again. The
  /// first attempt runs after 2 seconds and the rest every 8 seconds, so attempts fall at 2, 10 and
  /// 18 seconds. If the loop is already running, only the counter is reset.
  /// </summary>
  public void  ContinueConnect(){
    ReconnectNum = 0;
    if(!IsInvoking("Connect")){
      InvokeRepeating("Connect",2,8);
    }
  }
  /// <summary>
  /// Stops the repeating Connect loop. Calling it when no loop is running does nothing.
  /// </summary>
  public void  CancelConnect(){
    if(IsInvoking("Connect")){
       CancelInvoke("Connect");
    }
  }

  /// <summary>
  /// Each call raises the counter and asks WebworkManager to connect. When the counter reaches
  /// exactly 3 and a disconnect window exists, that window switches to manual connection and the
  /// loop is cancelled, but this third ConenctNet call still runs. If no window exists at that
  /// moment, the loop continues and the counter moves past 3, so the check cannot fire again until
  /// ContinueConnect resets it.
  /// </summary>
  void Connect(){
  ReconnectNum ++;
      Debug.Log(ReconnectNum);
      if(ReconnectNum == 3 && DisconnectWindow.m_Instance){
        DisconnectWindow.m_Instance.ShowManualConnectionBG();
        CancelConnect();
      }
    WebworkManager.GetInstance ().ConenctNet();
  }
    //重连
    public void  Reconnection(){
      // Sends action 10107 with the current player id. The action id is a string, and playerId
      // must already be set, which the 10002 handler does.
      Dictionary<string,object> dic = new Dictionary<string, object>(){
        {"actionId","10107"},
        {"playerId",GameManager.Instance.playerId}
      };
      WebworkManager.GetInstance().SendMsg(dic);
    }

    /// <summary>
    /// Compares eventType with each code in turn and returns at the first match, so the order
    /// matters only for speed. Codes that match nothing are ignored without any log. Each handler
    /// receives the event cast with as, so a different event type reaches it as null.
    /// </summary>
    void  NetworkData(string eventType,IInputEventBase inputEvent){
      #region 1000

        if (eventType.Equals ("10002")) {
          Data_10002(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10004")) {
          Data_10004(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10006")) {
          Data_10006(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10008")) {
          Data_10008(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10010")) {
          Data_10010(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10012")) {
          Data_10012(inputEvent as InputNetworkMessageEvent);
          return;
        }
        if (eventType.Equals ("10016")) {
         Data_10016(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals ("10018")) {
         Data_10018(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals ("10020")) {
         Data_10020(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals ("10022")) {
         Data_10022(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals ("10024")) {
         Data_10024(inputEvent as InputNetworkMessageEvent);
         return;
       }
       #endregion
       #region 1002
       if (eventType.Equals("10032"))
       {
        Data_10032(inputEvent as InputNetworkMessageEvent);
        return ;
       }
       if (eventType.Equals("10034"))
       {
        Data_10034(inputEvent as InputNetworkMessageEvent);
        return;
       }
       if (eventType.Equals("10036"))
       {
        Data_10036(inputEvent as InputNetworkMessageEvent);
        return;
       }
       if (eventType.Equals("10038"))
       {
        Data_10038(inputEvent as InputNetworkMessageEvent);
        return;
       }
       if (eventType.Equals("10040"))
       {
        Data_10040(inputEvent as InputNetworkMessageEvent);
        return;
       }
       if(eventType.Equals("10042"))
       {
        Data_10042(inputEvent as InputNetworkMessageEvent);
        return;
       }
       #endregion
       #region 1009
       if (eventType.Equals("10092"))
        {
           Data_10092(inputEvent as InputNetworkMessageEvent);
           return;
        }
        if (eventType.Equals("10094"))
        {
           Data_10094(inputEvent as InputNetworkMessageEvent);
           return;
        }
        if (eventType.Equals("10096"))
        {
           Data_10096(inputEvent as InputNetworkMessageEvent);
           return;
        }
        if (eventType.Equals("10098"))
        {
           Data_10098(inputEvent as InputNetworkMessageEvent);
           return;
        }
        if(eventType.Equals("10100"))
        {
           Data_10100(inputEvent as InputNetworkMessageEvent);
           return;
        }
       #endregion
       #region 1010
       if (eventType.Equals("10102"))
       {
         Data_10102(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals("10104"))
       {
         Data_10104(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals("10108"))
       {
         Data_10108(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals("10110"))
       {
         Data_10110(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals("10112"))
       {
         Data_10112(inputEvent as InputNetworkMessageEvent);
         return;
       }
       if (eventType.Equals("10114"))
       {
         Data_10114(inputEvent as InputNetworkMessageEvent);
         return;
       }
       #endregion
       #region 2000
       if (eventType.Equals ("20002")) {
         Data_20002(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("20006")) {
         Data_20006(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("20008")) {
         Data_20008(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("20010")) {
         Data_20010(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("20012")) {
         Data_20012(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if(eventType.Equals("20014"))
       {
         Data_20014(inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("20016")) {
      		Data_20016(inputEvent as InputNetworkMessageEvent);
        	return;
      	}

       // These farmland codes are checked inside the 2000 block, after the 200xx codes.
       if (eventType.Equals ("10124")) {
         Data_10124 (inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("10118")) {
         Data_10118 (inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("10120")) {
         Data_10120 (inputEvent as InputNetworkMessageEvent);
          return;
       }
       if (eventType.Equals ("10122")) {
         Data_10122 (inputEvent as InputNetworkMessageEvent);
         return;
       }
       #endregion
    }
    #endregion

    #region 耕田
    /// <summary>
    /// The list comes from tillArray and is logged before any check, so a missing key or a non-list
    /// value fails here. InitTillData runs only when TillData exists; otherwise the message is
    /// dropped.
    /// </summary>
    void Data_10124(InputNetworkMessageEvent data)
    {
      Debug.Log(10124 + "耕田初始化");
       IList dicList =  data.Data ["tillArray"] as IList;
       Debug.Log(dicList.Count);
      if(GameManager.Instance.TillData != null)
      {
         GameManager.Instance.TillData.InitTillData(dicList);
         
      }
    }
     /// <summary>
     /// Builds a TillInfo from the sowing reply. posY is stored in zPos, which maps the server's 2D
     /// position onto the ground plane. aboriginal is always set to 2. The same UUID goes into
     /// GameManager.TillItem and into the selected object's name, so TillItem and curChooseTill
     /// must be non-null. PlaceWindow gets the new till only if it is open.
     /// </summary>
     void Data_10118(InputNetworkMessageEvent data)
    {
        Debug.Log(10118 + "播种返回");
        TillInfo tillInfo = new TillInfo();
        tillInfo.UUID = data.Data["tillUid"].ToString();
        tillInfo.tableKey = data.Data["tillType"].ToString();
        tillInfo.xPos = Convert.ToSingle(data.Data["posX"]);
        tillInfo.zPos = Convert.ToSingle(data.Data["posY"]);
        tillInfo.startTime = Convert.ToInt64(data.Data["growTime"]);
        tillInfo.OldO2UUID = data.Data["OldO2UUID"].ToString();
        tillInfo.aboriginal = 2;
        GameManager.Instance.TillItem.UUID = tillInfo.UUID;
        Debug.Log(tillInfo.xPos+"   "+tillInfo.zPos+"  "+tillInfo.aboriginal);

        // Renames the currently selected object to the server-assigned UUID.
        GameManager.Instance.curChooseTill.name = tillInfo.UUID.ToString();
        
        if(PlaceWindow.Instance != null)
        {
        PlaceWindow.Instance.curTillItem = GameManager.Instance.TillItem;
        PlaceWindow.Instance.SureCallBack(tillInfo);
        }
    }
    /// <summary>
    /// type 1 collects output into the warehouse and type 2 tells PlaceWindow to delete; any other
    /// type does nothing. For type 1, the UUID must already be in TillDic or the lookup throws.
    /// </summary>
    void Data_10120(InputNetworkMessageEvent data)
    {
       Debug.Log(10120 + "收货、销毁返回");
       string UUID = data.Data["tillUid"].ToString();
       int type = Convert.ToInt32(data.Data["type"]);
       if(type == 1)
       {
          TillTableGenerate table = DataGenerateManager<TillTableGenerate>.GetData(GameManager.Instance.TillData.TillDic[UUID].tableKey);
          for(int i = 0;i<table.m_OutputID.Length;i++)
          {
             // Each output entry has the form id,count with any quotes removed. For example,
             // "2001,3" gives id 2001 and count 3. An entry without a comma throws when index 1 is
             // read.
             string id = table.m_OutputID[i].Replace("\"","").Split(',')[0];
             ItemTableGenerate Itable = DataGenerateManager<ItemTableGenerate>.GetData(id);
             int num = int.Parse(table.m_OutputID[i].Replace("\"","").Split(',')[1]);
             GameManager.Instance.WarehouseData.AddItem(id, Itable.m_Type,num);
          }
          
          // Reinitialises the till item from the same table once all outputs have been added,
          // passing true.
          GameManager.Instance.TillItem.InitTillItem(table,true);
       }
       else if(type == 2)
       { 
           if(PlaceWindow.Instance != null)
           { 
              PlaceWindow.Instance.DeleteCallBack();
           }
       }
  
    }
    /// <summary>
    /// Unknown UUIDs are ignored. For a known till, the type value is stored as its aboriginal
    /// state before any UI call, so the state changes even if BuildTipsWindow is closed. With the
    /// window open, 1 runs the add-native handler and 2 runs the OK handler; any other value is
    /// only stored.
    /// </summary>
    void Data_10122(InputNetworkMessageEvent data)
    {
       Debug.Log(10122 + "土著进入、离开返回");
       string UUID = data.Data["tillUid"].ToString();
       if(GameManager.Instance.TillData.TillDic.ContainsKey(UUID))
       {
           TillInfo tillInfo =  GameManager.Instance.TillData.TillDic[UUID];
           tillInfo.aboriginal = Convert.ToInt32(data.Data["type"]);
           if (BuildTipsWindow.Instance != null)
           {
              BuildTipsWindow.Instance.tillInfo = tillInfo;

              if (tillInfo.aboriginal == 1 )
              {
                BuildTipsWindow.Instance.OnAddNativeClick(null);
              }
              if (tillInfo.aboriginal == 2)
              {
                BuildTipsWindow.Instance.OnOkClick(null);
              }
           }
       }
     
    }
    #endregion

    /// <summary>
    /// A nonzero deadTime is stored and the death window opens. Zero does nothing, so any earlier
    /// deathTime stays in place.
    /// </summary>
    void Data_10102(InputNetworkMessageEvent data)
    {
      int deadTime = Convert.ToInt32(data.Data["deadTime"]);

      if (deadTime!=0)
      {
        GameManager.Instance.deathTime = deadTime;
        UIManager.OpenUIWindow<DeathWindow>();
      }
    }
    /// <summary>
    /// Clears the death timer and revive energy, refills HP, immunity and hunger to their maxima,
    /// and sets the cause to Normal before calling PlayerRevive. After that it hides the death UI,
    /// grid and O2 range, restores the joystick scale and tells listeners to refresh HP.
    /// </summary>
    void Data_10104(InputNetworkMessageEvent data)
    {

      GameManager.Instance.deathTime = 0;

      GameManager.Instance.PlayerData.IsAlive = false;

      GameManager.Instance.PlayerData.curReviveEnergy = 0;

      GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;

      GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;

      GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;

      GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;

      GameManager.Instance.MainUiWindow.playerdie = true;

      GameManager.Instance.player.PlayerRevive();

      GameManager.Instance.seeCount = 0;


      GameManager.Instance.MainUiWindow.GetGameObject("BarBG").SetActive(false);

      GameManager.Instance.MainUiWindow.GetGameObject("DeathBtn").SetActive(false);

      GameManager.Instance.HideO2range();

      GameManager.Instance.HideGrid();

      GameManager.Instance.JoystickObj.localScale = Vector3.one;

      GlobalEvent.DispatchEvent(UIEventType.RefreshHP);

      // With PropRevive the archive entry first receives -1; on every path it is then set to false
      // by the next call.
      if (GameManager.Instance.reviveType == ReviveType.PropRevive)
      {
        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, -1);
      }

      GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, false);

      // Closes the death window and destroys it instead of leaving it hidden.
      UIManager.CloseUIWindow<DeathWindow>(true, (UI, objs) => { Destroy(UI as DeathWindow); });

      GameManager.Instance.Begin = true;

      // Saving comes last, so both the local save and the upload include the restored stats and
      // cleared flags.
      GameManager.Instance.SaveData();
      GameManager.Instance.SendSaveData(true);

    }
    /// <summary>
    /// Marks the network as connected, stops the retry loop and closes the disconnect UI if it
    /// exists. This is the point where automatic reconnection finishes.
    /// </summary>
    void Data_10108(InputNetworkMessageEvent inputNetworkMessageEvent)
    {
      WebworkManager.Dispatch(NetworkState.Connected);
      
      CancelConnect();
      if (DisconnectWindow.m_Instance != null)
      {
        DisconnectWindow.m_Instance.CloseGameUI();
      }
    }
    /// <summary>
    /// Receiving 10110 only ends routing; the handler has no effect.
    /// </summary>
    void Data_10110(InputNetworkMessageEvent inputNetworkMessageEvent){

    }
    /// <summary>
    /// Tells the skin window that the purchase succeeded, if the window is open.
    /// </summary>
    void Data_10112(InputNetworkMessageEvent inputNetworkMessageEvent){
      Debug.Log("10112");
      if (SkinWindow.Instance!=null)
      {
        SkinWindow.Instance.BuySuccessCallBack();
      }
    }
    /// <summary>
    /// Shows a notice, clears the new-mail flag and refreshes its indicator, then stops the rain
    /// and car audio sources where they exist.
    /// </summary>
    void Data_10114(InputNetworkMessageEvent inputNetworkMessageEvent){
      Debug.Log(10114);
       GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Notice_10015"), 3);
       GameManager.Instance.isHaveEmail = false;
       GameManager.Instance.SetEmailState();
       if(GameManager.Instance.MainUiWindow!=null&&GameManager.Instance.MainUiWindow.rainAudioSource!=null)
       {
      	GameManager.Instance.MainUiWindow.rainAudioSource.Stop ();
       }
      if(GameManager.Instance.player!=null&&GameManager.Instance.player.carAudioSource!=null)
      {
	      GameManager.Instance.player.carAudioSource.Stop();
      }
    }

    #region 好友
    /// <summary>
    /// The three open-time fields are required. Each friend list is rebuilt only when its key is
    /// present, so an absent list keeps its earlier contents. The friend window opens on every
    /// path.
    /// </summary>
    void Data_10032(InputNetworkMessageEvent data)
    {
      GameManager.Instance.friendData.lastVisitorOpenTime = Convert.ToInt32(data.Data["lastOpenTime"]);
      GameManager.Instance.friendData.lastFriendOpenTime = Convert.ToInt32(data.Data["friendTime"]);
      GameManager.Instance.friendData.lastWaitOpenTime = Convert.ToInt32(data.Data["waitTime"]);
     if(data.Data.ContainsKey("friends"))
     { 
      IList dicList =  data.Data ["friends"] as IList;
      GameManager.Instance.friendData.InitFriendData((int)FriendType.Friend, dicList);
     }
     if(data.Data.ContainsKey("applyFriends"))
     { 
      IList dicList = data.Data ["applyFriends"] as IList;
      GameManager.Instance.friendData.InitFriendData((int)FriendType.Wait, dicList);
     }
     if(data.Data.ContainsKey("visitorFriends"))
    {
       IList dicList = data.Data["visitorFriends"] as IList;
       GameManager.Instance.friendData.InitFriendData((int)FriendType.Visitor, dicList);
    }
     UIManager.OpenUIWindow<FriendWindow>();
    }
    /// <summary>
    /// Passes the search result to the friend window; if the window is closed, the result is
    /// dropped.
    /// </summary>
    void Data_10034(InputNetworkMessageEvent data)
    {
      FriendInfo info = new FriendInfo();
      info.uuid = Convert.ToInt32(data.Data["playerId"]);
      info.name = Convert.ToString(data.Data["name"]);
      info.survival = Convert.ToInt32(data.Data["lifeTime"]);
      if (FriendWindow.Instance)
      {
        FriendWindow.Instance.SearchSuccess(info);
      }
    }
    /// <summary>
    /// Only a true result is handled. A reply carrying the player's own id shows a notice and
    /// stops. The applicant is added to the Wait list only when that bucket already exists in
    /// FriendDic; this handler never creates it. The window refreshes only while it shows the Wait
    /// tab.
    /// </summary>
    void Data_10036(InputNetworkMessageEvent data)
    {
      if (Convert.ToBoolean(data.Data["result"]) == true)
      {
        if (GameManager.Instance.playerId.Equals(Convert.ToInt32(data.Data["playerId"])))
        {
          GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString ("Friend_10028"), 3);//不能添加自己为好友
          return;
        }
        FriendInfo info = new FriendInfo();
        info.uuid = Convert.ToInt32(data.Data["playerId"]);
        info.name = Convert.ToString(data.Data["name"]);
        info.survival = Convert.ToInt32(data.Data["lifeTime"]);
        info.visitorTime = Convert.ToInt32(data.Data["visitorTime"]);
        if (GameManager.Instance.friendData.FriendDic!=null&&GameManager.Instance.friendData.FriendDic.ContainsKey((int)FriendType.Wait))
        {
          GameManager.Instance.friendData.AddFriend((int)FriendType.Wait, info);
        }
        if (FriendWindow.Instance != null && FriendWindow.Instance.m_FriendType == FriendType.Wait)
        {
          FriendWindow.Instance.InitItem();
          FriendWindow.Instance.GetGameObject("ToggleText").SetActive(false);
        }
      }

    }
    /// <summary>
    /// isAgree 0 takes the path that adds a friend and any other value takes the removal path. On
    /// the 0 path, the asker builds the new friend from the message itself and refreshes no window.
    /// The other player moves the stored Wait entry into Friend, changing only visitorTime, and
    /// does nothing if no such pending entry exists.
    /// </summary>
    void Data_10038(InputNetworkMessageEvent data)
    {
      if (Convert.ToInt32(data.Data["isAgree"]) == 0)
      {
        int playerId = Convert.ToInt32(data.Data["playerId"]);
        int askerId = Convert.ToInt32(data.Data["askerId"]);
        if (GameManager.Instance.playerId.Equals(askerId))
        {
          FriendInfo info = new FriendInfo();
          info.uuid = Convert.ToInt32(data.Data["playerId"]);
          info.name = Convert.ToString(data.Data["name"]);
          info.survival = Convert.ToInt32(data.Data["lifeTime"]);
          info.visitorTime = Convert.ToInt32(data.Data["visitorTime"]);
          GameManager.Instance.friendData.AddFriend((int)FriendType.Friend, info);
        }
        else if (GameManager.Instance.playerId.Equals(playerId))
        {
          FriendInfo info = GameManager.Instance.friendData.GetFriendInfo((int)FriendType.Wait, askerId);
          if (info != null)
          {
            info.visitorTime = Convert.ToInt32(data.Data["visitorTime"]);
            GameManager.Instance.friendData.RemoveFriend((int)FriendType.Wait, askerId);
            GameManager.Instance.friendData.AddFriend((int)FriendType.Friend, info);
            if (FriendWindow.Instance)
            {
              FriendWindow.Instance.InitItem();
            }
          }
        }
      }
      else
      {
        // Any nonzero isAgree removes the sender's pending entry from the Wait list.
        GameManager.Instance.friendData.RemoveFriend((int)FriendType.Wait, Convert.ToInt32(data.Data["playerId"]));
        if (FriendWindow.Instance)
        {
          FriendWindow.Instance.InitItem();
        }
      }
    }
    /// <summary>
    /// Removes the friend only when the Friend bucket exists, but refreshes the window list and
    /// count in every case.
    /// </summary>
    void Data_10040(InputNetworkMessageEvent data)
    {
      if (GameManager.Instance.friendData.FriendDic != null && GameManager.Instance.friendData.FriendDic.ContainsKey((int)FriendType.Friend))
      {
        GameManager.Instance.friendData.RemoveFriend((int)FriendType.Friend, Convert.ToInt32(data.Data["playerId"]));
      }
      if (FriendWindow.Instance)
      {
        FriendWindow.Instance.InitItem();
        FriendWindow.Instance.RefreshFriendCount();
      }
    }
    /// <summary>
    /// A non-null playerId closes and destroys the friend window, then refreshes the joystick.
    /// </summary>
    void Data_10042(InputNetworkMessageEvent data)
    {
      if (data.Data.ContainsKey("playerId") && data.Data["playerId"]!=null)
      { 
       UIManager.CloseUIWindow<FriendWindow>(true, (UI, objs) => { UIManager.DestroyUI(UI as FriendWindow); });
       GlobalEvent.DispatchEvent(UIEventType.RefreshJoystick);
      }
    }
    #endregion
    /// <summary>
    /// For each of friend and email, 1 sets the flag and any other value clears it; an absent key
    /// leaves the flag as it was. The friend dot is redrawn only when the main UI exists, while the
    /// email state is refreshed on every change.
    /// </summary>
    void Data_20012(InputNetworkMessageEvent data)
    {
      if (data.Data.ContainsKey("friend"))
      {
        if (Convert.ToInt32(data.Data["friend"]) == 1)
        {
          GameManager.Instance.isHaveNew = true;
          if (GameManager.Instance.MainUiWindow)
          {
            GameManager.Instance.MainUiWindow.RefreshFriendDot();
          }
        }
        else
        {
          GameManager.Instance.isHaveNew = false;
          if (GameManager.Instance.MainUiWindow)
          {
            GameManager.Instance.MainUiWindow.RefreshFriendDot();
          }
        }
      }
      if (data.Data.ContainsKey("email"))
      {
        if (Convert.ToInt32(data.Data["email"]) == 1)
        {
          GameManager.Instance.isHaveEmail = true;
          GameManager.Instance.SetEmailState();
        }
        else
        {
          GameManager.Instance.isHaveEmail = false;
          GameManager.Instance.SetEmailState();
        }
      }
    }
    /// <summary>
    /// The notice is shown in the open callback. A stored LanguageType of 2 selects the English
    /// fields. Any other value, including the 0 that GetInt returns when the key is missing,
    /// selects the default fields.
    /// </summary>
    void Data_20014(InputNetworkMessageEvent data)
    {
      UIManager.OpenUIWindow("NoticeWindow", (UI, objs) =>
       {
         NoticeWindow window = UI as NoticeWindow;
         if(window){
            if(PlayerPrefs.GetInt("LanguageType") == 2){
              window.ShowNotice(data.Data["noticeEnName"].ToString(),data.Data["noticeEnContent"].ToString());
            }else{
              window.ShowNotice(data.Data["noticeName"].ToString(),data.Data["noticeContent"].ToString());
            }
         }
       });
    }
    /// <summary>
    /// Login result. It stores the id, name, rename count and diamonds. A zero deadTime leaves any
    /// earlier death time unchanged. It starts a heartbeat with the value 15, which is what the
    /// later ping traffic depends on.
    /// </summary>
    void Data_10002(InputNetworkMessageEvent data)
    {
      GameManager.Instance.playerId = Convert.ToInt32(data.Data ["playerId"]);
      GameManager.Instance.name = data.Data ["name"].ToString();
      GameManager.Instance.changeNameCount = Convert.ToInt32(data.Data ["changeName"]);
       GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Login_10025"), 3);

      int deathTime = Convert.ToInt32(data.Data ["deadTime"]);
      if (deathTime!=0)
      {
        GameManager.Instance.deathTime = deathTime;
      }
      GameManager.Instance.Diamond = Convert.ToInt32(data.Data ["diamond"]);
      if (AccountWindow.Instance)
      {
        AccountWindow.Instance.SetAccountValue(true);
      }
      WebworkManager.InitHeartBeat<HeartNetwork> (15);
    }

    /// <summary>
    /// Receiving 10004 only ends routing; the handler has no effect.
    /// </summary>
    void Data_10004(InputNetworkMessageEvent data)
    {

    }

    /// <summary>
    /// Purchase success is routed by the open shop's type to the matching item-info instance.
    /// Nothing happens if the shop is closed or the matching instance is missing.
    /// </summary>
    void Data_10006(InputNetworkMessageEvent data)
    {
      if (ShopWindow.Instance != null){
        if (ShopWindow.Instance.shopType == ShopType.Good && ShopItemInfo.Instance)
        {
          ShopItemInfo.Instance.CallBackBuySuccess ();
        }else if(ShopWindow.Instance.shopType == ShopType.Money && MoneyItemInfo.Instance){
          MoneyItemInfo.Instance.CallBackBuySuccess ();
        }
      }
    }
    /// <summary>
    /// Replaces the shop data with the shop list.
    /// </summary>
    void Data_10008(InputNetworkMessageEvent data)
    {
      IList dicList = data.Data ["shop"] as IList;
      GameManager.Instance.shopData.InitDic (dicList);
    }
    void Data_10010(InputNetworkMessageEvent data)
    {
     
    }
    /// <summary>
    /// Items whose m_ItemType is 304 go to the warehouse under their table key and type. All others
    /// go to the backpack under the received itemId. An id missing from the item table gives a null
    /// table and fails. The current recharge item is notified once, after all items.
    /// </summary>
    void Data_10012(InputNetworkMessageEvent data)
    {
      IList dicList = data.Data ["items"] as IList;
      for (int i = 0; i < dicList.Count; i++) {
        Dictionary<string,object> tempDic = dicList [i] as Dictionary<string, object>;
        ItemTableGenerate Itable = DataGenerateManager<ItemTableGenerate>.GetData (tempDic ["itemId"].ToString ());
        if (Itable.m_ItemType == 304)
        {
          GameManager.Instance.WarehouseData.AddItem (Itable.m_key, Itable.m_Type,Convert.ToInt32(tempDic ["itemNum"]));

        }else {
          GameManager.Instance.BackpackData.AddItem(tempDic["itemId"].ToString(), Convert.ToInt32(tempDic["itemNum"]));
        }
      }
      if (GameManager.Instance.CurRechargeItem != null)
      {
        GameManager.Instance.CurRechargeItem.BuySuccessBack (2);
      }
    }
    /// <summary>
    /// Compares the string form, so only a value that prints exactly as True counts. IsMGRecharge
    /// is stored as the opposite of isMG.
    /// </summary>
    void Data_10016 (InputNetworkMessageEvent data)
    {
      if (data.Data ["isMG"].ToString () == "True") {
        GameManager.Instance.IsMGRecharge = false;
      } else {
        GameManager.Instance.IsMGRecharge = true;
      }
    }
    /// <summary>
    /// Code 7 shows a notice, and when the account window is open it also resets that window and
    /// deletes the local Record folder if it exists. Code 8 only shows a notice, and any other code
    /// is ignored.
    /// </summary>
    void Data_10018(InputNetworkMessageEvent data)
    {
      if (data.Data ["code"].ToString () == "7") {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Login_10023"), 3);
        if (AccountWindow.Instance) {
          AccountWindow.Instance.SetAccountValue (false);
          AccountWindow.Instance.OnClickCancleBtn (null);
          AccountWindow.Instance.GetValue ();
          if(System.IO.Directory.Exists(Application.persistentDataPath+"/Record")){
				    FileTool.DeleteDirectory(Application.persistentDataPath+"/Record");
			    }
        }
      } else if (data.Data ["code"].ToString () == "8") {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Login_10024"), 3);
      }
    }
    /// <summary>
    /// The data field is a JSON string parsed into a dictionary, and only a non-empty result
    /// replaces the records. Visitor is called whenever the main UI exists and isSelfStar is false,
    /// even if no records were set.
    /// </summary>
    void Data_10020(InputNetworkMessageEvent data){
      Dictionary<string, object> recordData = JsonTool.JsonToDic (data.Data ["data"].ToString());
      if (recordData.Count > 0) {
              RecordManager.SetRecordData (recordData);
      }
      if(GameManager.Instance.MainUiWindow!=null &&!GameManager.Instance.isSelfStar){
        GameManager.Instance.MainUiWindow.Visitor();
      }
    }
    /// <summary>
    /// Collection data is stored only when present and non-empty. EnterGame is sent only while the
    /// account window is open, right after that window is closed.
    /// </summary>
    void Data_10022(InputNetworkMessageEvent data){
      if(data.Data.ContainsKey("collectionData") && !string.IsNullOrEmpty(data.Data["collectionData"].ToString())){
           RecordManager.SetCollectionStr(data.Data["collectionData"].ToString());
      }
      if (AccountWindow.Instance) {
        AccountWindow.Instance.CloseUI();
        GlobalEvent.DispatchEvent (UIEventType.EnterGame);
      }
    }
    /// <summary>
    /// A non-null name updates the stored name and raises the rename count locally. MainUiWindow
    /// must exist, because both refresh calls use it without a check.
    /// </summary>
    void Data_10024(InputNetworkMessageEvent data){
      if (data.Data.ContainsKey ("name")&&data.Data["name"]!=null) {
        GameManager.Instance.name = data.Data["name"].ToString();
        GameManager.Instance.changeNameCount++;
        GameManager.Instance.MainUiWindow.RefreshName();
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Name_10007"), 3);
        UIManager.CloseUIWindow<ChangeNameWindow>(true,(UI,objs)=>{UIManager.DestroyUI(UI as ChangeNameWindow);});
        GameManager.Instance.MainUiWindow.RefreshChangeNameBtn();
      }
    }
    /// <summary>
    /// Overwrites the diamond count with the server's value instead of adding to it.
    /// </summary>
    void Data_20002(InputNetworkMessageEvent data)
    {
       GameManager.Instance.Diamond = Convert.ToInt32 (data.Data ["diamond"]);

    }
    /// <summary>
    /// Error ids 2, 3, 6, 9 and 10 each show their own notice; any other id shows nothing.
    /// </summary>
    void Data_20006(InputNetworkMessageEvent data)
    {
      if (Convert.ToInt32 (data.Data ["errorId"]) == 2) {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Login_10002"), 3);
      } else if (Convert.ToInt32 (data.Data ["errorId"]) == 3) {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Login_10003"), 3);
      } else if(Convert.ToInt32 (data.Data ["errorId"]) == 6) {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Prompt_10002"), 3);
      } else if (Convert.ToInt32 (data.Data ["errorId"]) == 9) {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Name_10008"), 3);
      } else if (Convert.ToInt32 (data.Data ["errorId"]) == 10) {
        GUIData.AddNotifyData_Attr (GameManager.Instance.GetLanguageByString ("Notice_10006"), 3);
      }
    }
    /// <summary>
    /// A nonzero addNum sends the current recharge item the same success callback, with 2, as 10012
    /// does.
    /// </summary>
    void Data_20008(InputNetworkMessageEvent data)
    {
      if (Convert.ToInt32 (data.Data ["addNum"]) != 0) {
        GameManager.Instance.CurRechargeItem.BuySuccessBack (2);
      }
    }
    /// <summary>
    /// A nonzero num grows the backpack capacity once, whatever the amount.
    /// </summary>
    void Data_20010(InputNetworkMessageEvent data)
    {
      if (Convert.ToInt32 (data.Data ["num"]) != 0) {
        GameManager.Instance.BackpackData.AddBackPackCount ();
      }
    }
    /// <summary>
    /// The server version is always stored. Any string difference from Application.version, older
    /// or newer, prompts the player, unless a message box is already visible. The first button
    /// opens an external page and the second does nothing.
    /// </summary>
    void Data_20016(InputNetworkMessageEvent data)
    {
      GameManager.Instance.versionName = data.Data ["version"].ToString ();
      if (Application.version != data.Data ["version"].ToString ()) {
        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf) {
          UIManager.OpenUIWindow ("MessageBoxWindow", (UI,objs)=>{
              MessageBoxWindow.ShowMessagePage (string.Format ( GameManager.Instance.GetLanguageByString ("Notice_10012"), GameManager.Instance.versionName), (object[] a) => {
              Application.OpenURL ("https://www.taptap.com/app/APP_ID");
            }, GameManager.Instance.GetLanguageByString ("Notice_10013"), (object[] b) => {
            }, GameManager.Instance.GetLanguageByString ("Archive_10003"), true, true);
            
        });
        }
      }
    }
    /// <summary>
    /// Rebuilds the mail data from the list first, so the window that opens afterwards draws the
    /// new list.
    /// </summary>
    void Data_10092(InputNetworkMessageEvent data)
    {
      IList dicList = data.Data ["emails"] as IList;
      GameManager.Instance.emailData.InitEmailData (dicList);
      UIManager.OpenUIWindow("EmailWindow", (UI,objs) => 
       {
        EmailWindow window = UI as EmailWindow;
        if(window){
        window.InitEmailItems();
        }
       });
    }
    /// <summary>
    /// Adds one mail and rebuilds the open window's list.
    /// </summary>
    void Data_10094(InputNetworkMessageEvent data)
    {
        Dictionary<string,object> dic = data.Data ["email"] as Dictionary<string, object>;
        GameManager.Instance.emailData.AddEmailData (dic);
        if (EmailWindow.Instance)
        {
        EmailWindow.Instance.InitEmailItems();
        }
    }
    /// <summary>
    /// The whole event goes to UpdateEmailStatus, which returns the mail that the open window then
    /// shows and moves to the back.
    /// </summary>
    void Data_10096(InputNetworkMessageEvent data)
    {
        EmailInfo info = GameManager.Instance.emailData.UpdateEmailStatus(data);
        if (EmailWindow.Instance)
        {
         EmailWindow.Instance.ShowEmail(info);
         EmailWindow.Instance.MoveToBack();
        }
    }
    /// <summary>
    /// Redraws only the currently selected mail item, and only when both the window and the item
    /// exist.
    /// </summary>
    void Data_10098(InputNetworkMessageEvent data)
    {
        EmailInfo info = GameManager.Instance.emailData.UpdateEmailStatus(data);
        if (EmailWindow.Instance != null && EmailWindow.Instance.curEmailItem != null)
        {
          EmailWindow.Instance.curEmailItem.InitEmailItem(info);
        }
    }
    /// <summary>
    /// Removes the mail by id. The open window rebuilds its list and hides the Content object.
    /// </summary>
    void Data_10100(InputNetworkMessageEvent data)
    {
      GameManager.Instance.emailData.RemoveEmail(data.Data["emailId"].ToString());
        if (EmailWindow.Instance)
        { 
         EmailWindow.Instance.InitEmailItems();
         EmailWindow.Instance.GetGameObject("Content").SetActive(false);
        }
    }
}
