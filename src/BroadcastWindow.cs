/*
 * Lets the player choose how many workers staff the current building, from 0 up to a cap, and
 * commits that choice on Confirm. OnOpen reads the building record and table from
 * GameManager.Instance.Buildinfo, computes NumMax and the starting CurrNum, then wires the
 * buttons. Sub and Add move CurrNum and swap button sprites at either edge, and Confirm writes the
 * difference back to the building and the idle pool. The CloseGameUI listener is added in
 * InitEvent and removed in ExitAnim, and the Animator runs whenever workers are stationed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
public class BroadcastWindow : UIWindowBase
{

    private Animator Animator;
    /// <summary>
    /// Frame taken from the "Animator" image at open. It is put back when the animator is switched
    /// off, so the image does not stay on a frame from the middle of the animation.
    /// </summary>
    private Sprite StopSprite;
    private SpriteAtlas BtnAtlas;
    private SpriteAtlas BuildIconAtlas;
    private FBuildData fBuildData;
    private BuildTableGenerate buildTable;
    /// <summary>
    /// The starting value of 2 is always overwritten in OnOpen.
    /// </summary>
    private int NumMax = 2;
    private int CurrNum;
    public override void OnOpen()
    {

        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        BuildIconAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        StopSprite= GetImage("Animator").sprite;
        Animator = GetGameObject("Animator").GetComponent<Animator>();
        fBuildData = GameManager.Instance.Buildinfo.BuildData;
        buildTable = GameManager.Instance.Buildinfo.BuildTable;
        if (fBuildData.Station > 0)
        {
            Animator.enabled = true;
        }
        // NumMax is the smaller of the building's m_InPeople and the workers it could use: those
        // already stationed plus the idle ones. For example, m_InPeople 3, Station 1 and
        // IdlerNumber 1 give NumMax 2, while IdlerNumber 5 gives 3.
        if (buildTable.m_InPeople <= fBuildData.Station + GameManager.Instance.PlayerData.IdlerNumber)
        {
            NumMax = buildTable.m_InPeople;
        }
        else
        {
            NumMax = fBuildData.Station + GameManager.Instance.PlayerData.IdlerNumber;
        }
        CurrNum = fBuildData.Station;
        GetText("Num").text = CurrNum.ToString(); 
        GetText("Title").text = buildTable.m_Name;
        // Button sprites are set only in these two cases. When CurrNum is 0 and below NumMax, both
        // buttons keep their prefab sprites.
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
        else if (CurrNum > 0 && CurrNum < NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
        GetImage("Icon").sprite =   BuildIconAtlas.GetSprite(buildTable.m_IconImg); 
        InitEvent();
    }
    
    private void InitEvent()
    {
        AddOnClickListener("Cancle",(InputUIOnClickEvent e)=> {
            UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
            {
                UIManager.DestroyUI(this);
                GameManager.Instance.CloseWindowSFX();
            });
        });
        AddOnClickListener("Sub", OnClickSub);
        AddOnClickListener("Add", OnClickAdd);
        AddOnClickListener("Confirm", OnClickConfirm);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Zero is the floor, so a click at 0 only plays the sound.
        if (CurrNum==0)
        {
            return;
        }
        CurrNum--;
        GetText("Num").text = CurrNum.ToString();
        if (CurrNum==0)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        // Stepping down from the cap turns Add back on. With NumMax 3, going from 3 to 2 shows
        // Add_ON again.
        if (CurrNum == NumMax-1)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        }
      
    }
    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum++;
        GetText("Num").text = CurrNum.ToString();
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        }
        // Stepping up from 0 to 1 turns Sub back on.
        if (CurrNum==1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
    }
    private void OnClickConfirm(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // This must be computed before Station is overwritten. It is the number of workers
        // released: the old Station minus the new count. Station 2 and CurrNum 0 add 2 to
        // IdlerNumber. Station 0 and CurrNum 2 add -2. Since CurrNum never exceeds Station plus
        // IdlerNumber as read at open, the idle count does not drop below zero on that basis.
        int CurrPeople= fBuildData.Station - CurrNum ;
        fBuildData.Station = CurrNum;
        GameManager.Instance.PlayerData.IdlerNumber += CurrPeople;
        GameManager.Instance.BuildData.UpDataValue(fBuildData);
        GameManager.Instance.PlayerData.BroadcastMan = CurrNum;
        // The animator state follows the committed count. At zero it stops and the saved frame is
        // restored.
        if (fBuildData.Station > 0)
        {
            Animator.enabled = true;
        }
        else
        {
            Animator.enabled = false;
            GetImage("Animator").sprite = StopSprite;
        }
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    
    public override void OnRefresh()
    {

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Pairs with the subscription made in InitEvent.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
