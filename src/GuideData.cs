/*
 * Keeps the per-archive state of the new-player guide (the current FGuideData step, an IsOpen flag
 * and an IsHaveBox flag) and carries out the game-side effects of each guide step. The constructor
 * builds a record key from the archive name, then either loads the three values through
 * RecordManager or wipes the stored record; SaveData writes them back under the same key and field
 * names. SetNewGuideData stores the step and reads its ListGuildGenerate row, then matches the
 * step ID against a long chain of fixed IDs. A branch may save, grant items, change GameManager or
 * player state, open a guide window, or dispatch a GlobalEvent carrying the row and the step. Some
 * branches jump to the next row by calling the method again, and each call whose step is not
 * Task10104 ends by dispatching a refresh of the guide scroll view.
 */
using UnityEngine;

public class GuideData
{
    /// <summary>
    /// Record key shared by every load, save and clean call. It is built once in the constructor
    /// and never changes afterwards, so all three methods address the same stored record.
    /// </summary>
    readonly string dataName;
    /// <summary>
    /// Current guide step. SetNewGuideData replaces it with the step it is given before any branch
    /// runs, and SaveData stores it under the field name "Task".
    /// </summary>
    public FGuideData Task;
    /// <summary>
    /// Set to true by the Task00901 dialogue callback on GameManager.Instance.GuideData, which then
    /// saves. Task10104 reads it to decide whether to spawn the box item and whether to mark the
    /// archive's guide as done. It defaults to false when no record exists.
    /// </summary>
    public bool IsHaveBox;
    /// <summary>
    /// Starts as true so that a cleaned instance, which never runs LoadData, still reads as open.
    /// Only Task10104 sets it to false.
    /// </summary>
    public bool IsOpen = true;

    /// <summary>
    /// With isClean set, the stored record is wiped and nothing is loaded, so Task stays null,
    /// IsHaveBox false and IsOpen true until LoadData or SetNewGuideData runs. GameManager.Instance
    /// must exist before construction, because the key is read from it here.
    /// </summary>
    public GuideData(bool isClean = false)
    {
        // Concatenating the Type uses its ToString, which is the full type name, so an archive
        // named Save1 gives the key Save1GuideData. Each archive therefore reads and writes its
        // own guide record.
        this.dataName = GameManager.Instance.ArchiveName + GetType();
        if (isClean)
            CleanRecord();
        else
            LoadData();
    }

    /// <summary>
    /// 载入数据
    /// </summary>
    public void LoadData()
    {
        // Each read supplies a default for a missing field: a new FGuideData for Task, true for
        // IsOpen and false for IsHaveBox. These match the field initialisers, so a first load and
        // a cleaned instance start alike, apart from Task.
        this.Task = RecordManager.GetTRecord<FGuideData>(dataName, "Task", new FGuideData());
        // The key and field name must match what SaveData writes, or this read falls back to its
        // default on every start.
        this.IsOpen= RecordManager.GetBoolRecord(dataName, "IsOpen", true);
        this.IsHaveBox = RecordManager.GetBoolRecord(dataName, "IsHaveBox", false);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // The field names written here must stay identical to the ones LoadData reads, or a saved
        // value loads as its default on the next start.
        RecordManager.SaveRecord<FGuideData>(dataName, "Task", this.Task);
        RecordManager.SaveRecord(dataName, "IsOpen", this.IsOpen);
        RecordManager.SaveRecord(dataName, "IsHaveBox", this.IsHaveBox);
    }

    /// <summary>
    /// 清空记录
    /// </summary>
    public void CleanRecord()
    {
        // Only the stored record is removed. The in-memory Task, IsOpen and IsHaveBox keep their
        // values, so a later SaveData writes them back.
        RecordManager.CleanRecord(this.dataName);
    }

    /// <summary>
    /// 设置新的新手指引
    /// </summary>
    /// <param name="fGuide"></param>
    public void SetNewGuideData(FGuideData fGuide) 
    {
        // Task is replaced before any branch runs, so the whole chain, including recursive calls,
        // sees this step as current. A recursive call sets Task again to the object it is passed.
        this.Task = fGuide;
        // The single config lookup for the current step. It supplies the reward list m_GetItem and
        // the window position key m_GuideWindowPos, and it is the row handed to the dialogue
        // windows and guide events below.
        ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);

        // Branches are chosen by exact, case-sensitive string match on the step ID. An ID that
        // matches none runs no branch and only gets the closing refresh. This first step saves,
        // turns GuideMotion off, grants its starting items and points a build hint at the FeiChuan
        // guide.
        if (fGuide.CurGuideID == "Task10101")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.GuideMotion = false;
            // Rewards are parsed the same way in every branch. An entry of "0" means no item;
            // otherwise the quotes are stripped and the text is split at commas, with part 0 as
            // the item ID and part 1 as the count. An entry X,3 gives AddItem("X", 3, false). An
            // entry without a comma throws IndexOutOfRangeException, and a non-integer count makes
            // int.Parse throw FormatException. Either one stops the rest of the step.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    // Here an item is granted only when the backpack holds none of it, so entering
                    // this step again does not stack a second copy.
                    if (GameManager.Instance.BackpackData.GetItemCount(g_GoodItem[0]) == 0)
                    {
                        GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                    }
                }
            }
            // The callback runs once the window is available. The path FeiChuan/Guide must exist
            // under buildParent, since transform.Find returns null otherwise and reading
            // gameObject from it would throw.
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                // The as cast yields null when the opened window is of another type. The Unity
                // bool check then skips the whole setup, and OnOpen is not called from here.
                if (hintBuildWindow)
                {
                    hintBuildWindow.TipsObj = GameManager.Instance.buildParent.transform.Find("FeiChuan/Guide").gameObject;
                    // TipsObj and b_mIsClick are assigned before OnOpen is called by hand, so
                    // OnOpen runs with both already in place.
                    hintBuildWindow.b_mIsClick = true;
                    hintBuildWindow.OnOpen();
                }
            });
            // The main UI window is addressed through an event rather than directly. The row and
            // the step travel as the event arguments.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task10102")
        {
            // Standard dialogue setup, repeated by most branches below: the window gets the
            // player's tip object, this row and this step, and then OnOpen is called after they
            // are set.
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task10103")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task10104")
        {
            // IsOpen is cleared on this instance. The box check below reads IsHaveBox from the
            // instance held by GameManager.
            this.IsOpen= false;
            if (!GameManager.Instance.GuideData.IsHaveBox)
            {
                // Amg401000 is spawned at (10, 0, 1) only while no box has been recorded, so
                // running this step after Task00901 has set the flag does not spawn it.
                GameManager.Instance.CreateItem("Amg401000", new Vector3(10, 0, 1), 1);
            }
            // This step sends its own refresh with the argument false, which is why the closing
            // check at the end of the method leaves out Task10104.
            GlobalEvent.DispatchEvent(UIEventType.RefreshGuideScrollView, false);
            GameManager.Instance.SaveData();
            // Only when this instance's box flag is true is the archive name passed to
            // SetNoviceGuideValue and the save sent with true. The GameManager save just above
            // runs first either way.
            if (this.IsHaveBox)
            {
                GameManager.Instance.ArchiveNameData.SetNoviceGuideValue(GameManager.Instance.ArchiveName);
                GameManager.Instance.SendSaveData(true);
            }
        }
        else if (fGuide.CurGuideID == "Task00101")
        {
            // The Task00101 sequence is: save, create the Engonus entries from this row and step,
            // put the player into PlayerSyncope, open the dialogue window by type without the
            // callback setup, grant the row's items, and finally turn keyboard input off.
            GameManager.Instance.SaveData();
            GameManager.Instance.CreateEngonus(ListGuide, fGuide);
            GameManager.Instance.player.PlayerSyncope();
            UIManager.OpenUIWindow<NativeDialogueWindow>();
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    // Unlike Task10101 and Task00211, this grant does not check the backpack
                    // first, so running the step twice adds the items twice.
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            // isKeyCodeActive stays false until a later step turns it back on: Task00202,
            // Task00404, Task00609, Task00610, Task00704 or Task00711.
            GameManager.Instance.player.isKeyCodeActive = false;
        }
        else if (fGuide.CurGuideID == "Task00102" || fGuide.CurGuideID == "Task00103" || fGuide.CurGuideID == "Task00104" || fGuide.CurGuideID == "Task00105")
        {
            // These four steps share one handler. The tip target comes from the EngonusDic entry
            // whose key is the row's m_GuideWindowPos.
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    // When no entry has that key, TipsObj is left untouched and the window keeps
                    // whatever target it held before.
                    if (GameManager.Instance.EngonusDic.ContainsKey(ListGuide.m_GuideWindowPos))
                    {
                        nativeDialogueWindow.TipsObj = GameManager.Instance.EngonusDic[ListGuide.m_GuideWindowPos].TipsObj;
                    }
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00106")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    // Same dialogue setup as the other steps. The Engonus cleanup below runs right
                    // after the open request and does not wait for the callback.
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
            // Tao is called on each Engonus entry before the dictionary is emptied. Clearing
            // inside the loop would change the dictionary during enumeration and throw
            // InvalidOperationException. Once it is cleared, the EngonusDic lookup used by
            // Task00102 to Task00105 finds nothing.
            foreach (var item in GameManager.Instance.EngonusDic)
            {
                item.Value.Tao();
            }
            GameManager.Instance.EngonusDic.Clear();
        }
        else if (fGuide.CurGuideID == "Task00107")
        {
            GameManager.Instance.SaveData();
            // After saving, the player is returned to PlayerIdle before the dialogue is requested.
            GameManager.Instance.player.PlayerIdle();
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00108")
        {
            // Same as the Task00107 dialogue, except that the player state is not changed.
            GameManager.Instance.SaveData();
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });

        }
        else if (fGuide.CurGuideID == "Task00109")
        {
            // Task00109 and Task00111 run identical steps: save, send the save with true, then
            // hand the step to the joystick window through an event.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00110")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // GuideMotion is switched on here and again in Task00701. Task10101, Task00201 and
            // Task00801 switch it off.
            GameManager.Instance.GuideMotion = true;
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00111")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00201")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // Oxygen is reset to 3 of 3 and the four direction button flags are cleared. After the
            // items are granted, the joystick's touch and drag flags are also cleared before
            // MoveFeiChuan, so the move starts with every one of these input flags off.
            GameManager.Instance.PlayerData.O2 = 3;
            GameManager.Instance.PlayerData.CurO2 = 3;
            GameManager.Instance.isUpBtn = false;
            GameManager.Instance.isDownBtn = false;
            GameManager.Instance.isLeftBtn = false;
            GameManager.Instance.isRightBtn = false;
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            // MoveFeiChuan is called before the dialogue opens. The same reset-then-move order
            // recurs in Task00403, Task00608 and Task00703.
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs) {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide=fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
            // GuideMotion is turned off only after the dialogue has been requested, which is the
            // reverse of Task00110, where it is turned on before.
            GameManager.Instance.GuideMotion = false;
        }
        else if (fGuide.CurGuideID == "Task00202")
        {
            UIManager.OpenUIWindow( "NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
            // Keyboard input, switched off in Task00101, is switched back on after the dialogue
            // request.
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        else if (fGuide.CurGuideID == "Task00203")
        {
            // Task00203 does nothing but forward the row and step to the main UI window.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00204")
        {
            // The rewards are granted before the main UI event, so any listener sees the items
            // already in the backpack.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00205")
        {
            // Skip branch. The row for NextGuideID replaces ListGuide, that row's key and next ID
            // become the step's current and next IDs, and the method calls itself to run the
            // branch for the new ID. If NextGuideID named Task00206, the inner call would open the
            // Task00206 dialogue. The inner call passes through the closing refresh check, and the
            // outer call does too once it returns.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00206")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00207")
        {
            // The rewards come from the row read at the top, for Task00207 itself. Only after they
            // are granted does the branch skip ahead like Task00205.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00208")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // Among the build hints, only this one sets b_mIsClick to false; the others set it to
            // true.
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs) 
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    // The scan covers only the direct children of buildParent and stops at the
                    // first BuildInfo whose BuildID is Arc100005. Its Guide child becomes the
                    // target. If no child matches, OnOpen is never called from here.
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        if (infos!=null&&infos.BuildID=="Arc100005")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = false;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00209")
        {
            // Same skip as Task00205: the next row becomes current and the method recurses.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00210")
        {
            // Another plain skip. Task00209 and Task00210 each pass straight through to their next
            // row.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00211")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // The step's current ID is re-assigned from the key of the row looked up for it,
            // before the step is handed to the windows and events below.
            fGuide.CurGuideID = ListGuide.m_key;
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    // As in Task10101, an item that is already in the backpack is not granted
                    // again.
                    if (GameManager.Instance.BackpackData.GetItemCount(g_GoodItem[0]) == 0)
                    {
                        GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                    }
                }
            }
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs) {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        // Target building Arc100001. Its Guide child must exist, since Find
                        // returns null otherwise and reading gameObject from it would throw.
                        if (infos != null && infos.BuildID == "Arc100001")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
            // The main UI event is dispatched right after the hint window is requested, without
            // waiting for its callback.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00212"|| fGuide.CurGuideID == "Task00213"|| fGuide.CurGuideID == "Task00214")
        {

        }
        else if (fGuide.CurGuideID == "Task00301")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // Hunger is set to 35, then a collection item Veg110160 is placed at (8, 0, -8) with
            // UUID "1" and both HP fields at 1. The second argument "1" is passed as given.
            GameManager.Instance.PlayerData.HungerValue = 35;
            GameManager.Instance.CreateCollectionItem(new CollectionInfo { UUID = "1", ItemId = "Veg110160", GHP = 1, DHP = 1 , Pos = new Vector3(8, 0, -8) }, "1");
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00302")
        {
            // Both windows get the step, the joystick window first.
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00303")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00304")
        {
            GameManager.Instance.SaveData();
            // Saving and sending happen before the rewards are granted, so this save does not yet
            // include them.
            GameManager.Instance.SendSaveData(true);
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00305" || fGuide.CurGuideID == "Task00306"|| fGuide.CurGuideID == "Task00307" || fGuide.CurGuideID == "Task00308" || fGuide.CurGuideID == "Task00309" || fGuide.CurGuideID == "Task00310")
        {
            // Steps Task00305 to Task00310 have no other effect than forwarding to the backpack
            // window.
            GlobalEvent.DispatchEvent(GuideWindowName.BackpackWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00401")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // GameTime is set to 270 here and to 480 in Task00707. It is set directly, not added
            // to.
            GameManager.Instance.PlayerData.GameTime = 270;
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if(fGuide.CurGuideID == "Task00402")
        {
            // Task00402 does nothing but forward the row and step to the main UI window.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00403")
        {
            // The joystick input is cleared before MoveFeiChuan, the same order as in Task00201.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if(fGuide.CurGuideID == "Task00404")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
            // Keyboard input is turned back on after the dialogue request.
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        else if(fGuide.CurGuideID == "Task00405")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00406")
        {
            // Skip branch identical to Task00205.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if(fGuide.CurGuideID == "Task00407")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            // Task00407 and Task00408 both grant their own row's items, then skip to the next row.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00408")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00409")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00410")
        {
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        // The implicit Unity bool check on infos is false for a missing or
                        // destroyed component, the same result the != null form gives elsewhere
                        // for components.
                        if (infos && infos.BuildID == "Arc100028")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
            // The main UI event is dispatched whether or not a matching building was found.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00501")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            // The rewards are granted before the cooking window gets the step.
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00502")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00503")
        {
            // Skip branch identical to Task00205.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00504")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if(fGuide.CurGuideID == "Task00505")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00506")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // Save, send with true, then forward to the main UI window. Task00511 runs the same
            // three calls.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00507"|| fGuide.CurGuideID == "Task00508"|| fGuide.CurGuideID == "Task00509" || fGuide.CurGuideID == "Task00510")
        {
            // Task00507 to Task00510 only forward to the backpack window.
            GlobalEvent.DispatchEvent(GuideWindowName.BackpackWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00511")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00512")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00601")
        {
            // The monster AMM109104 is created 8 units along x from the player's current position,
            // so a player at (2, 0, 5) gets it at (10, 0, 5). The last argument "1" is passed as
            // given.
            GameManager.Instance.CreateMonster("AMM109104", GameManager.Instance.player.transform.position + new UnityEngine.Vector3(8f, 0f, 0f),"1");

            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00602")
        {
            // The main UI window is addressed before the joystick window here, the reverse of
            // Task00302.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00603")
        {
            // The rewards are granted before both window events.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00604")
        {
            // Begin is set before the same monster spawn used in Task00601.
            GameManager.Instance.Begin = true;
            GameManager.Instance.CreateMonster("AMM109104", GameManager.Instance.player.transform.position + new UnityEngine.Vector3(8f, 0f, 0f), "1");


            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00605")
        {
        }
        else if (fGuide.CurGuideID == "Task00606")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            // Task00606 repeats the Task00603 sequence: grant items, then the main UI event, then
            // the joystick event.
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00607")
        {
            // The items are granted before the dialogue is requested.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if(fGuide.CurGuideID == "Task00608")
        {
            // The save is sent before the joystick reset and MoveFeiChuan, and the build hint then
            // targets Arc100028, as in Task00410.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        if (infos != null && infos.BuildID == "Arc100028")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00609" || fGuide.CurGuideID == "Task00610")
        {
            // Both steps forward to the cooking window and turn keyboard input back on.
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        else if (fGuide.CurGuideID == "Task00611")
        {
            // Save, send with true, then forward to the main UI window.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00612"|| fGuide.CurGuideID == "Task00613" || fGuide.CurGuideID == "Task00614")
        {
            // The three steps share one handler: grant the row's items, then forward to the
            // warehouse window.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.WarehouseWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00701")
        {
            // GuideMotion is switched back on, and the dialogue and collection item below are set
            // up for the Task00700 steps.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GameManager.Instance.GuideMotion = true;
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    // m_bgMask is deactivated after OnOpen, so this call sets its final state for
                    // this dialogue. Each Task00700 and Task00800 dialogue that hides the mask
                    // does so in this order.
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
            // Places collection item Veg140070 with the same UUID "1" and position (8, 0, -8) as
            // the Task00301 item. The call is made after the dialogue request, not inside its
            // callback.
            GameManager.Instance.CreateCollectionItem(new CollectionInfo { UUID = "1", ItemId = "Veg140070", GHP = 1, DHP = 1, Pos = new Vector3(8, 0, -8) }, "1");
        }
        else if (fGuide.CurGuideID == "Task00702")
        {
            // Task00702 only grants items. It opens no window and sends no event of its own.
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
        }
        else if (fGuide.CurGuideID == "Task00703")
        {
            // Unlike Task00708, this branch clears the joystick and moves before the rewards and
            // the dialogue.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00704")
        {
            // Save, send with true, forward to the main UI window, then turn keyboard input back
            // on.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        else if (fGuide.CurGuideID == "Task00705")
        {
            // Target building Arc100033, which is also used again by Task00805.
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        if (infos && infos.BuildID == "Arc100033")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00706")
        {

        }
        else if(fGuide.CurGuideID == "Task00707")
        {
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            // GameTime is set to 480, after the save and send, so the values saved just before do
            // not include it.
            GameManager.Instance.PlayerData.GameTime = 480;
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00708")
        {
            // The native guide is hidden before the dialogue opens. Task00712 shows it again.
            GlobalEvent.DispatchEvent(UIEventType.HideNativeGuide);
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                }
            });
            // Here the joystick reset and MoveFeiChuan come after the dialogue request, not before
            // it.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
        }
        else if (fGuide.CurGuideID == "Task00709")
        {
            // Skip branch identical to Task00205.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if(fGuide.CurGuideID == "Task00710")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            // Grants this row's items, then skips like Task00407.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00711")
        {
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            // The main UI event comes before keyboard input is turned back on.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        else if(fGuide.CurGuideID == "Task00712")
        {
            // Task00712 only dispatches the event that shows the native guide hidden in Task00708.
            GlobalEvent.DispatchEvent(UIEventType.ShowNativeGuide);
        }
        else if (fGuide.CurGuideID == "Task00713")
        {
            // Skip branch identical to Task00205.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00714")
        {
            // The scan covers the direct children of aboriginalNativesParent and looks for a
            // native whose npcTable type equals MonsterType.NewMonster.
            foreach (Transform item in GameManager.Instance.aboriginalNativesParent.transform)
            {
                AboriginalNatives aboriginalNatives = item.GetComponent<AboriginalNatives>();
                if (aboriginalNatives != null && aboriginalNatives.npcTable.m_NpcType == (int)MonsterType.NewMonster)
                {
                    GameObject tips = aboriginalNatives.transform.Find("toggle").gameObject;
                    UIManager.OpenUIWindow("NativeDialogueWindow",
                    delegate (UIWindowBase UI, object[] objs)
                    {
                        NativeDialogueWindow nativeDialogue = UI as NativeDialogueWindow;
                        if (nativeDialogue)
                        {
                            // This callback only hides the background mask. TipsObj, the row and
                            // the step are not passed, and OnOpen is not called from here.
                            nativeDialogue.m_bgMask.SetActive(false);
                        }
                    });
                    // break stops at the first matching native, so at most one window is
                    // requested. When none matches, none opens.
                    break;
                }
            }
        }
        else if (fGuide.CurGuideID == "Task00801")
        {
            // GuideMotion is switched off before the rewards and the dialogue.
            GameManager.Instance.GuideMotion = false;
            foreach (string goodItem in ListGuide.m_GetItem)
            {
                if (goodItem != "0")
                {
                    string[] g_GoodItem = goodItem.Replace("\"", "").Split(',');
                    GameManager.Instance.BackpackData.AddItem(g_GoodItem[0], int.Parse(g_GoodItem[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00802")
        {
            // Task00802 only forwards to the main UI window.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00803")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00804")
        {
            // Save and send with true before the dialogue, which then hides its background mask.
            GameManager.Instance.SaveData();
            GameManager.Instance.SendSaveData(true);
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00805")
        {
            // A second hint at building Arc100033, the same target as Task00705.
            UIManager.OpenUIWindow("HintBuildWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                if (hintBuildWindow)
                {
                    foreach (Transform item in GameManager.Instance.buildParent.transform)
                    {
                        BuildInfo infos = item.GetComponent<BuildInfo>();
                        if (infos && infos.BuildID == "Arc100033")
                        {
                            hintBuildWindow.TipsObj = item.Find("Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00806")
        {
        }
        else if (fGuide.CurGuideID == "Task00807")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00808")
        {
            // CreateAboriginal places Anp100004 at (1, 0, 2) before the dialogue is requested.
            GameManager.Instance.CreateAboriginal("Anp100004", new Vector3(1, 0, 2), 1);
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00809")
        {
        }
        else if (fGuide.CurGuideID == "Task00810")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00811")
        {
            // Task00811 only forwards to the main UI window.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00901")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow",
            delegate (UIWindowBase UI, object[] objs)
            {
                NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                if (nativeDialogueWindow)
                {
                    nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                    nativeDialogueWindow.ListGuide = ListGuide;
                    nativeDialogueWindow.fGuide = fGuide;
                    nativeDialogueWindow.OnOpen();
                    nativeDialogueWindow.m_bgMask.SetActive(false);
                }
                // These two lines sit inside the callback but outside the cast check, so they run
                // whenever the callback fires, even if the cast fails. IsHaveBox becomes true only
                // once the window has been opened, and Task10104 depends on that flag.
                GameManager.Instance.GuideData.IsHaveBox = true;
                GameManager.Instance.SaveData();
            });
        }
        // Every call whose step is not Task10104 ends here. That includes the empty branches
        // (Task00212 to Task00214, Task00605, Task00706, Task00806, Task00809) and IDs that match
        // no branch at all. In skip branches, the inner call reaches this check first and the
        // outer call reaches it afterwards.
        if(fGuide.CurGuideID != "Task10104")
        {
            GlobalEvent.DispatchEvent(UIEventType.RefreshGuideScrollView);
        }
    }
}
