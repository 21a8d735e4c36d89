/*
 * A single shared message box. Awake stores the live instance in a static field, and the static
 * ShowMessagePage writes the text, button visibility, labels, position and callbacks into that
 * instance. The Sure, Cancel and Close buttons then call the stored delegate with its stored
 * parameters and close and destroy the window. ShowMessagePage therefore works only after an
 * instance has run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
public class MessageBoxWindow : UIWindowBase
{
    public static MessageBoxWindow Instance;
    public delegate void ButtonDelegate(object[] param);
    private ButtonDelegate onClickSureBtn;
    private object[] sureMethodParam;
    private ButtonDelegate onClickCancleBtn;
    private object[] CancleMethodParam;
    public GameObject blackBg;

    SpriteAtlas btnAtlas;
    /// <summary>
    /// 对初始化进行一些设置
    /// </summary>
    private void Awake()
    {
        // Each Awake replaces the static reference, so ShowMessagePage writes to the most recently
        // awakened box.
        Instance = this;
        btnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
    }

    // Start is called before the first frame update
    void Start()
    {
        AddOnClickListener("SureBtn", OnClickSureBtn);
        AddOnClickListener("CancleBtn", OnClickCancleBtn);
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        // overrideSorting makes this canvas use its own sorting order instead of the one inherited
        // from its parent canvas.
        this.GetComponent<Canvas>().overrideSorting = true;
    }

    void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        // Guide handling happens only while the novice guide flag for the current archive is
        // false.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            // The guide advances only when this box shows that one localized message and the
            // current step is "Task00707". The new current and next ids come from the guide table
            // row for the old next id.
            if (Instance.GetText("Infotext").text == GameManager.Instance.GetLanguageByString("NativesItem_10001"))
            {
                var guide = GameManager.Instance.GuideData.Task;
                if (guide != null)
                {
                    if (guide.CurGuideID == "Task00707")
                    {
                        var data = DataGenerateManager<ListGuildGenerate>.GetData(guide.NextGuideID);
                        guide.CurGuideID = data.m_key;
                        guide.NextGuideID = data.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(guide);
                    }
                }
            }
        }
        // Close calls the cancel callback if one is set, then closes the box either way.
        if (onClickCancleBtn != null)
        {
            onClickCancleBtn(CancleMethodParam);
            
        }
        UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    void OnClickCancleBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // Unlike Close, Cancel and Sure close the box only when their callback is set; with no
        // callback, the click just plays the sound.
        if (onClickCancleBtn != null)
        {
            onClickCancleBtn(CancleMethodParam);
            UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        }
    }

    void OnClickSureBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (onClickSureBtn != null)
        {
            onClickSureBtn(sureMethodParam);
            UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        }
    }

    public static void ShowMessagePage(string messageInfo, ButtonDelegate sureMethod = null, string sureText = "", ButtonDelegate refuseMethod = null,string cancleText = "", bool sureIsActive = false, bool cancleIsActive = false, bool isAddBackpack = false, object[] sureParam = null, object[] refuseParam = null)
    {
        Instance.GetText("Infotext").text = messageInfo;
        Instance.GetGameObject("SureBtn").SetActive(sureIsActive);
        Instance.GetGameObject("CancleBtn").SetActive(cancleIsActive);

        Instance.GetText("SureText").text = sureText;
        Instance.GetText("CancleText").text = cancleText;

        // With isAddBackpack the Sure button moves to x 222 with one sprite; otherwise it sits at
        // x -191 with another.
        if (isAddBackpack)
        {
            Instance.GetGameObject("SureBtn").transform.localPosition = new Vector3(222, -179, 0);
            Instance.GetImage("SureBtn").sprite = Instance.btnAtlas.GetSprite("aniu02");
        }
        else
        {
            Instance.GetGameObject("SureBtn").transform.localPosition = new Vector3(-191, -179, 0);
            Instance.GetImage("SureBtn").sprite = Instance.btnAtlas.GetSprite("aniu05");
        }  

        // A null method leaves the delegate and parameters from an earlier call in place, so that
        // callback stays active for the next message.
        if (sureMethod!=null)
        {
            Instance.onClickSureBtn = sureMethod;
            Instance.sureMethodParam = sureParam;
        }
        if (refuseMethod != null)
        {
            Instance.onClickCancleBtn = refuseMethod;            
            Instance.CancleMethodParam = refuseParam;
        }
    }
}
