/*
 * Drives the on-screen movement joystick, the attack and collect buttons, and the arrows that
 * point toward home and toward the current rubbish object. OnOpen hands the joystick to
 * GameManager and registers two GlobalEvent listeners, and ExitAnim removes them again. While the
 * novice guide is unfinished, GuideJoystick brings a guide overlay to the front for some guide
 * steps and locks keyboard input. Later joystick drags, button clicks or the E key hide that
 * overlay, unlock input and, for some steps, advance the guide through NextGuide. Update calls
 * UpdateA every frame to aim the arrows and the drag indicator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoystickWindow : UIWindowBase
{
    private float attackTime = 0f;
    private bool isAttack = false;

    /// <summary>
    /// Arrow rotated about z by GetRotateAngle, using the player's position taken as a direction
    /// from the world origin.
    /// </summary>
    public RectTransform HomeDir;

    public RectTransform HomeIcon;

    /// <summary>
    /// Arrow toward GameManager.rubbishObj; OnOpen activates it only when that object exists.
    /// </summary>
    public RectTransform RubbishDir;

    public RectTransform RubbishIcon;

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static JoystickWindow Instance = null;

    public GameObject JoystickObj;   // 遥杆

    public Transform MoveGuide;      // 移动引导

    public Transform CollectGuide;   // 采集引导

    public GameObject CollectObj;      // 采集摇杆

    public Transform AttackGuide;      // 攻击引导

    public GameObject AttackObj;       // 攻击摇杆

    public Text LeftText;

    public Text RightText;

    public Text PaoPaoText;

    /// <summary>
    /// Guide table row for the current step; GuideJoystick sets it and NextGuide replaces it with
    /// the next row.
    /// </summary>
    private ListGuildGenerate ListGuide;

    /// <summary>
    /// Guide progress object, reloaded from GameManager.GuideData.Task before most checks, so
    /// NextGuide's in-place edits reach that shared data.
    /// </summary>
    private FGuideData fGuide = null;

    public ETCJoystick joystick;

    public Image joystickBG;

    public Image joystickThumb;

    /// <summary>
    /// Reused to tint the thumb: alpha 1 while pressed, 0.2 when released.
    /// </summary>
    private Color color;

    /// <summary>
    /// True only between OnDown for a living player and OnUp; UpdateA turns the home arrow only
    /// while this is set or the player moves by keyboard.
    /// </summary>
    private bool IsDown = false;

    private void Awake()
    {
        Instance = this;
    }

    public override void OnOpen()
    {
        // First sibling draws beneath the other windows under the same parent.
        transform.SetAsFirstSibling();
        GameManager.Instance.Joystick = joystick;
        // GetInt returns 0 when the key was never saved, so the background is hidden by default
        // until the setting is stored as non-zero.
        if(PlayerPrefs.GetInt("Joystick") == 0)
        {
            joystickBG.gameObject.SetActive(false);
        }
        GetGameObject("UpBtn").SetActive(false);
        GetGameObject("DownBtn").SetActive(false);
        GetGameObject("LeftBtn").SetActive(false);
        GetGameObject("RightBtn").SetActive(false);
        // The on-screen direction buttons stay hidden; only the "Body" transform is handed to
        // GameManager.
        GameManager.Instance.JoystickObj = GetRectTransform("Body");
        InitEvent();
        if (GameManager.Instance.player)
        {
            // Sets the arrows once on open; afterwards UpdateA keeps them current.
            HomeDir.eulerAngles = new Vector3(0f, 0f, GetRotateAngle(GameManager.Instance.player.transform.position));
        }
        if (GameManager.Instance.rubbishObj != null)
        {
            if (!RubbishDir.gameObject.activeSelf)
            {
                RubbishDir.gameObject.SetActive(true);
            }
            RubbishDir.eulerAngles = new Vector3(0f, 0f, GetRubbishRotateAngle(GameManager.Instance.player.transform.position));
        }
    }

    private void InitEvent()
    {
        AddOnClickListener("AttackBtn", OnAttackClick);
        AddOnClickListener("CollectBtn", OnCollectClick);
        GlobalEvent.AddEvent(GuideWindowName.JoystickWindow, GuideJoystick);
        GlobalEvent.AddEvent(UIEventType.RefreshJoystick, RefreshJoystick);
    }

    /// <summary>
    /// 摇杆引导
    /// </summary>
    public void GuideJoystick(params object[] args)
    {
        // Expects exactly the guide row and the progress data, in that order; any other argument
        // count is ignored.
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            // Each handled step moves its guide overlay and matching control to the end of the
            // sibling list so they draw on top, shows the UnClick blocker at full scale, disables
            // keyboard input and idles the player until the control is used.
            if (fGuide != null && fGuide.CurGuideID == "Task00109")
            {
                LeftText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                MoveGuide.SetAsLastSibling();
                JoystickObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                LeftText.transform.parent.localScale = Vector3.one;
                MoveGuide.localScale = Vector3.one;
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
            // 任务,丢家具
            else if (fGuide != null && fGuide.CurGuideID == "Task00111")
            {
                LeftText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                MoveGuide.SetAsLastSibling();
                JoystickObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                MoveGuide.localScale = Vector3.one;
                LeftText.transform.parent.localScale = Vector3.one;
                // Starts the home arrow animation, and Invoke calls CloseNativeDialogue by name
                // after m_WaitingTime seconds, so renaming that method breaks the timer.
                HomeDir.GetComponent<Animator>().enabled = true;
                Invoke("CloseNativeDialogue", ListGuide.m_WaitingTime);
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
            // 任务,采集家具
            else if (fGuide != null && fGuide.CurGuideID == "Task00302")
            {
                CollectGuide.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                CollectGuide.localScale = Vector3.one;
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
            // 任务，攻击
            else if (fGuide != null && fGuide.CurGuideID == "Task00602")
            {
                AttackGuide.SetAsLastSibling();
                AttackObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                AttackGuide.localScale = Vector3.one;
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
            // 任务，采集物品
            else if (fGuide != null && fGuide.CurGuideID == "Task00603")
            {
                CollectGuide.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                CollectGuide.localScale = Vector3.one;
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
            // 任务，采集物品
            else if (fGuide.CurGuideID == "Task00702")
            {
                CollectGuide.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
                CollectGuide.localScale = Vector3.one;
                GameManager.Instance.player.isKeyCodeActive = false;
                GameManager.Instance.player.PlayerIdle();
            }
        }
    }

    /// <summary>
    /// Runs from the Invoke timer; the step is checked again because fGuide can be reloaded from
    /// GuideData during the wait.
    /// </summary>
    public void CloseNativeDialogue()
    {
        if (fGuide != null && fGuide.CurGuideID == "Task00111")
        {
            GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
            LeftText.transform.parent.localScale = Vector3.zero;
            MoveGuide.localScale = Vector3.zero;
            // Stops the animation and leaves the arrow green before moving to the next step.
            HomeDir.GetComponent<Animator>().enabled = false;
            HomeDir.GetComponent<Image>().color = Color.green;
            NextGuide(fGuide);
        }
    }

    private void ClosePaoPao()
    {
        PaoPaoText.transform.parent.localScale = Vector3.zero;
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// 下一个任务节点
    /// </summary>
    /// <param name="fGuideData"></param>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
            return;
        // Looks up the row named by NextGuideID and writes its key and next ID into the same
        // object. Example: if current is Task00111 and next is row X, current becomes X's m_key
        // and next becomes X's m_NextID.
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        // Hands the edited progress back to GuideData to be stored.
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }

    private void OnCollectClick(InputUIOnClickEvent inputEvent)
    {
        // A dead player only gets a notice shown for 3 seconds; no collect happens.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f);
            return;
        }

        // Guide handling applies only while the novice guide flag for the current archive is
        // false.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // Task00302 only hides the overlay and unlocks input; the guide moves on from
            // elsewhere.
            if (fGuide != null && fGuide.CurGuideID == "Task00302")
            {
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                CollectGuide.localScale = Vector3.zero;
                PaoPaoText.transform.parent.localScale = Vector3.zero;
                GameManager.Instance.player.isKeyCodeActive = true;
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00603" || fGuide.CurGuideID == "Task00606")
            {
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                CollectGuide.localScale = Vector3.zero;
                PaoPaoText.transform.parent.localScale = Vector3.zero;
                // These steps advance the guide right away on collect.
                NextGuide(fGuide);
                GameManager.Instance.player.isKeyCodeActive = true;
            }
            else if (fGuide.CurGuideID == "Task00702")
            {
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                CollectGuide.localScale = Vector3.zero;
                GameManager.Instance.player.isKeyCodeActive = true;
            }
        }

        // Reached both during and after the guide, so every click by a living player plays the
        // sound and starts a collect.
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.player.PlayerCollect();
    }

    private void Update()
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // Keyboard path for step Task00702: pressing E closes the collect overlay just like
            // the button.
            if (Input.GetKeyDown(KeyCode.E) && fGuide.CurGuideID == "Task00702")
            {
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                CollectGuide.localScale = Vector3.zero;
                GameManager.Instance.player.isKeyCodeActive = true;
            }
        }

        // Arrows and the drag indicator are refreshed every frame, whether or not the joystick is
        // held.
        UpdateA();
    }
    /// <summary>
    /// 检查引导
    /// </summary>
    private void UpdatePressAndDir()
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide.CurGuideID != "Task00111")
            {
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                LeftText.transform.parent.localScale = Vector3.zero;
                MoveGuide.localScale = Vector3.zero;
                GameManager.Instance.player.isKeyCodeActive = true;
            }
            if (fGuide.CurGuideID == "Task00109")
            {
                NextGuide(fGuide);
                GameManager.Instance.player.isKeyCodeActive = true;
            }
        }

        if (GameManager.Instance.player)
        {
            HomeDir.eulerAngles = new Vector3(0f, 0f, GetRotateAngle(GameManager.Instance.player.transform.position));
            if (GameManager.Instance.rubbishObj != null)
            {
                RubbishDir.eulerAngles = new Vector3(0f, 0f, GetRubbishRotateAngle(GameManager.Instance.player.transform.position));
            }
        }
        // 上左下右
        if (Input.GetKeyDown(KeyCode.W))
        {
            GetImage("UpBtn").color = new Color(0.78f, 0.78f, 0.78f);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            GetImage("UpBtn").color = new Color(1f, 1f, 1f);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            GetImage("LeftBtn").color = new Color(0.78f, 0.78f, 0.78f);
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            GetImage("LeftBtn").color = new Color(1f, 1f, 1f);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            GetImage("DownBtn").color = new Color(0.78f, 0.78f, 0.78f);
        }
        else if(Input.GetKeyUp(KeyCode.S))
        {
            GetImage("DownBtn").color = new Color(1f, 1f, 1f);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            GetImage("RightBtn").color = new Color(0.78f, 0.78f, 0.78f);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            GetImage("RightBtn").color = new Color(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Each Down/Up pair sets and clears one GameManager direction flag; a Down without its Up
    /// leaves the flag set.
    /// </summary>
    public void OnUpBtnDown()
    {
        GameManager.Instance.isUpBtn = true;
    }

    public void OnUpBtnUp()
    {
        GameManager.Instance.isUpBtn = false;
    }

    public void OnDownBtnDown()
    {
        GameManager.Instance.isDownBtn = true;
    }

    public void OnDownBtnUp()
    {
        GameManager.Instance.isDownBtn = false;
    }

    public void OnLeftBtnDown()
    {
        GameManager.Instance.isLeftBtn = true;
    }

    public void OnLeftBtnUp()
    {
        GameManager.Instance.isLeftBtn = false;
    }

    public void OnRightBtnDown()
    {
        GameManager.Instance.isRightBtn = true;
    }

    public void OnRightBtnUp()
    {
        GameManager.Instance.isRightBtn = false;
    }

    /// <summary>
    /// The click sound plays before the alive check, so a dead player hears it and also gets the
    /// notice.
    /// </summary>
    private void OnAttackClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f);
            return;
        }
        attackTime = 0.5f;
        isAttack = true;
        GameManager.Instance.player.PlayerAttack();
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // Step Task00602 is finished by the first attack: Begin is set on GameManager, the
            // overlays are hidden and keyboard input is unlocked.
            if (fGuide != null && fGuide.CurGuideID == "Task00602")
            {
                GameManager.Instance.Begin = true;
                PaoPaoText.transform.parent.localScale = Vector3.zero;
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                AttackGuide.localScale = Vector3.zero;
                GameManager.Instance.player.isKeyCodeActive = true;
            }
        }
    }

    /// <summary>
    /// 按下摇杆
    /// </summary>
    public void OnDown()
    {
        // Full opacity marks the thumb as pressed; OnUp drops alpha back to 0.2.
        color.r = 1;
        color.g = 1;
        color.b = 1;
        color.a = 1;
        joystickThumb.color = color;
        // For a dead player IsDown stays false, so the home arrow does not follow the drag.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f);
            return;
        }
        IsDown = true;

        // Touching the joystick closes the build scroll view if the main window has it open.
        if (GameManager.Instance.MainUiWindow && GameManager.Instance.MainUiWindow.IsBuildOpen)
        {
            GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
        }
    }

    public void UpdateA()
    {
        if (joystick.isOnDrag)
        {
            // Points the drag indicator at the thumb. Example: thumb at (0, 1) gives SignedAngle
            // from up to right of -90, negated to 90 degrees about z.
            GetRectTransform("DirImg").eulerAngles = new Vector3(0f, 0f, -GetRotateAngle(joystick.thumb.anchoredPosition));
            // Zero scale means this is the first dragged frame since OnUp hid the indicator, so
            // the guide check below runs once per drag, not every frame.
            if (GetRectTransform("DirImg").localScale == Vector3.zero)
            {
                GetRectTransform("DirImg").localScale = Vector3.one;
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    fGuide = GameManager.Instance.GuideData.Task;
                    // Any step other than Task00111 drops the movement overlay on the first drag;
                    // Task00109 also advances the guide.
                    if (fGuide.CurGuideID != "Task00111")
                    {
                        GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;
                        LeftText.transform.parent.localScale = Vector3.zero;
                        MoveGuide.localScale = Vector3.zero;
                        GameManager.Instance.player.isKeyCodeActive = true;
                    }
                    if (fGuide.CurGuideID == "Task00109")
                    {
                        NextGuide(fGuide);
                        GameManager.Instance.player.isKeyCodeActive = true;
                    }
                }
            }
        }


        if (GameManager.Instance.player)
        {
            // The home arrow is recomputed only while the joystick is held or the player moves by
            // keyboard.
            if (IsDown || GameManager.Instance.player.isKeyCodeMove)
            {
                HomeDir.eulerAngles = new Vector3(0f, 0f, GetRotateAngle(GameManager.Instance.player.transform.position));
            }
        }
        // The rubbish arrow is updated every frame whenever a rubbish object exists.
        if (GameManager.Instance.rubbishObj != null)
        {
            RubbishDir.eulerAngles = new Vector3(0f, 0f, GetRubbishRotateAngle(GameManager.Instance.player.transform.position));
        }
    }

    /// <summary>
    /// 松开摇杆
    /// </summary>
    public void OnUp()
    {
        color.r = 1;
        color.g = 1;
        color.b = 1;
        color.a = 0.2f;
        joystickThumb.color = color;
        // Hiding the indicator re-arms the first-drag check in UpdateA.
        GetRectTransform("DirImg").localScale = Vector3.zero;
        IsDown = false;
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // While the guide runs, release idles the player except at step Task00201; after the
            // guide it idles unless the player is dead.
            if (fGuide.CurGuideID != "Task00201")
            {
                GameManager.Instance.player.PlayerIdle();
            }
        }
        else
        {
            if(GameManager.Instance.player.PlayerStatus != PlayerStatusType.Die)
                GameManager.Instance.player.PlayerIdle();
        }
    }



    private float GetRotateAngle(Vector2 vector2)
    {
        // Signed angle from the vector's direction to +x, counter-clockwise positive; UpdateA
        // negates it.
        return Vector2.SignedAngle(vector2.normalized, Vector2.right);
    }

    private float GetRotateAngle(Vector3 vector)
    {
        // Angle about the y axis from the position's direction (from the world origin) to -x.
        // Example: player at (0, 0, 5) gives -90.
        return Vector3.SignedAngle(vector.normalized, Vector3.left, Vector3.up);
    }

    private float GetRubbishRotateAngle(Vector3 vector)
    {
        // Uses the direction from the rubbish object to the player. Example: player (2, 0, 3),
        // rubbish (2, 0, -1) gives direction (0, 0, 4) and -90.
        return Vector3.SignedAngle(vector - GameManager.Instance.rubbishObj.transform.position, Vector3.left, Vector3.up);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine; this one only waits for the end of the
        // frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Clears GameManager's joystick reference and removes the same delegates InitEvent added,
        // so a reopened window does not receive events twice.
        GameManager.Instance.Joystick = null;
        GlobalEvent.RemoveEvent(GuideWindowName.JoystickWindow, GuideJoystick);
        GlobalEvent.RemoveEvent(UIEventType.RefreshJoystick, RefreshJoystick);
        UIManager.DestroyUI(this);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void RefreshJoystick(params object[] args)
    {
        // Attack and collect buttons are shown only while GameManager.isSelfStar is true.
        if (GameManager.Instance.isSelfStar)
        {
            GetGameObject("AttackBtn").SetActive(true);
            GetGameObject("CollectBtn").SetActive(true);
        }
        else
        {
            GetGameObject("AttackBtn").SetActive(false);
            GetGameObject("CollectBtn").SetActive(false);
        }
    }
}
