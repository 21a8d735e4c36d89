/*
 * Drives the pop-up panel on one native toggle cloned by AboriginalNativesWindow. InitItem records
 * the native's id and NPC type and wires the buttons. Clicking the toggle for an Aboriginal native
 * finds the world object tagged "Natives" with the same name, fills the localized texts and scales
 * the panel up. Recruit and drive-away act on the native found by that click, so OnBtnClick must
 * run before them. A successful recruit dispatches DestoryNativeToggle with the id one frame
 * later, and the window then destroys this toggle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NativesItem : MonoBehaviour
{
    /// <summary>
    /// Same string as this object's name and the matching world native's name.
    /// </summary>
    private string UUID;
    private NPCType WanderType;

    public GameObject NativeBody;
    public Button Close;
    public Button Recruit;
    public Text RecruitText;
    public RectTransform RecruitGuide;
    public Button DriveAway;
    public Text DriveAwayText;
    public Image Icon;
    public Text NativeName;
    public Text HaveNativeNum;
    public Text NativeState;
    public Text Text;
    /// <summary>
    /// Set only in OnBtnClick for the Aboriginal type, and kept from the last match if no name
    /// matches.
    /// </summary>
    private AboriginalNatives native;
    /// <summary>
    /// The panel is shown and hidden by setting this scale to 1 or 0, never by SetActive.
    /// </summary>
    private RectTransform rectTrans;

    void Awake()
    {
        rectTrans = NativeBody.GetComponent<RectTransform>();
    }
    /// <summary>
    /// Listeners are added only when isSelfStar is set; otherwise this method adds none.
    /// </summary>
    public void InitItem(string uuid, NPCType type)
    {
        UUID = uuid;
        WanderType = type;
        if (GameManager.Instance.isSelfStar)
        {
            GetComponent<Button>().onClick.AddListener(OnBtnClick);
            Close.onClick.AddListener(OnCloseClick);
            Recruit.onClick.AddListener(OnRecruitClick);
            DriveAway.onClick.AddListener(OnDriveAwayClick);
        }
    }

    /// <summary>
    /// Clears isHaveNatives, hides the panel and recruit pointer, then resets the native and marks
    /// it for destruction before telling listeners to refresh.
    /// </summary>
    private void OnDriveAwayClick()
    {
        GameManager.Instance.PlayerData.isHaveNatives = false;
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20305").m_Resource);
        RecruitGuide.localScale = new Vector3(0, 0, 0);
        rectTrans.localScale = new Vector3(0, 0, 0);
        native.ResetPosition();
        native.isReadyDestory = true;
        GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);
    }

    private void OnCloseClick()
    {
        RecruitGuide.localScale = new Vector3(0, 0, 0);
        rectTrans.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// With MaxPopulation 0 a message box is opened, unless one is already active; nothing else
    /// happens in that branch.
    /// </summary>
    private void OnRecruitClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.PlayerData.MaxPopulation == 0)
        {//报错提示
            if (MessageBoxWindow.Instance == null || MessageBoxWindow.Instance.gameObject.activeSelf == false)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (ui, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("NativesItem_10001"), null, "");
                });
            }
        }
        else
        {
            // Follow-up events, sound and the deferred toggle removal run only if DestoryObj
            // reports success.
            if (native.DestoryObj())
            {
                GameManager.Instance.PlayerData.isHaveNatives = false;
                GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);
                AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20304").m_Resource);
                GlobalEvent.DispatchEvent(UIEventType.RefreshCampNPCCount);
                StartCoroutine("WaitDestory");
            }

            // At guide step Task00712 all guide markers are hidden and the guide moves on. Current
            // becomes the next row's key, next becomes that row's m_NextID, and the result is
            // saved.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                FGuideData Task = GameManager.Instance.GuideData.Task;
                if (Task != null && Task.CurGuideID == "Task00712")
                {
                    GlobalEvent.DispatchEvent(UIEventType.HideNativeGuide);
                    RecruitGuide.localScale = new Vector3(0, 0, 0);
                    ListGuildGenerate ListGuild = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                    Task.CurGuideID = ListGuild.m_key;
                    Task.NextGuideID = ListGuild.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(Task);
                }

            }
        }
        // The panel closes on every path, including the population error.
        rectTrans.localScale = new Vector3(0, 0, 0);

        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData Task = GameManager.Instance.GuideData.Task;
            if (Task != null && Task.CurGuideID == "Task00707")
            {
                RecruitGuide.localScale = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Waits to the end of the frame before asking the window to remove this toggle by UUID.
    /// </summary>
    private IEnumerator WaitDestory()
    {
        yield return new WaitForEndOfFrame();
        GlobalEvent.DispatchEvent(UIEventType.DestoryNativeToggle, UUID);
        StopCoroutine("WaitDestory");
    }

    private void OnBtnClick()
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData Task = GameManager.Instance.GuideData.Task;
            // At guide steps Task00707 and Task00712 the toggle's own marker is hidden and the
            // recruit pointer is shown.
            if (Task != null && (Task.CurGuideID == "Task00707"||Task.CurGuideID == "Task00712"))
            {
                transform.Find("Guide").localScale = new Vector3(0, 0, 0);
                RecruitGuide.localScale = new Vector3(1, 1, 1);
                RecruitGuide.gameObject.SetActive(true);

            }
        }
        GameManager.Instance.ClickButtonSFX();
        switch (WanderType)
        {
            // Wander and Follow types open no panel.
            case NPCType.Wander:
            case NPCType.Follow:
                break;
            case NPCType.Aboriginal://原生
                GameObject[] nativeToggles = GameObject.FindGameObjectsWithTag("Natives");
                for (int i = 0; i < nativeToggles.Length; i++)
                {
                    if (UUID == nativeToggles[i].name)
                    {
                        native = nativeToggles[i].GetComponent<AboriginalNatives>();
                    }
                }
                // The localized format string receives the current Population as its argument.
                HaveNativeNum.text = string.Format(GameManager.Instance.GetLanguageByString("NativesItem_10002"), GameManager.Instance.PlayerData.Population);
                NativeState.text = GameManager.Instance.GetLanguageByString("NativesItem_10003");
                NativeName.text = GameManager.Instance.GetLanguageByString("NativesItem_10004");
                Text.text = GameManager.Instance.GetLanguageByString("NativesItem_10005");
                RecruitText.text = GameManager.Instance.GetLanguageByString("NativesItem_10006");
                DriveAwayText.text = GameManager.Instance.GetLanguageByString("NativesItem_10007");

                rectTrans.localScale = new Vector3(1, 1, 1);
                break;
        }

    }



}
