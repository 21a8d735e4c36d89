/*
 * Runs the fight entry screen, which switches between the Enter, Fight and Settlement panels, and
 * FightData carries fight state between this window and the rest of the game. On open, if
 * FightData.isOver is set, the window shows Settlement with a monster model, and on a win it also
 * rolls a random reward item; otherwise it shows Enter. PlayerData.EnergyValue drives the energy
 * bar and the isCanFight flag, refreshed on open and on the RefreshFightValue event. Entering
 * rolls a random monster id and shows its stats; the Fight button moves the player into the fight
 * land, waits, then starts the fight and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using System;

/// <summary>
/// Shared through GameManager.Instance.FightData: OnOpen reads isOver and isWin, Wait sets
/// isStartFight and OnEndClick clears it along with isOver.
/// </summary>
public class FightData
{
    //怪物唯一id
    public string MonsterId;
    //战斗结束
    public bool isOver;
    //是否胜利
    public bool isWin;
    //是否开始战斗
    public bool isStartFight;
}

//战斗界面
public class FightWindow : UIWindowBase
{
    /// <summary>
    /// FightAtlas and GrayMat are loaded only when the field is null, using Unity's object-to-bool
    /// test, while ItemAtlas is reloaded on every open.
    /// </summary>
    private SpriteAtlas FightAtlas;
    private SpriteAtlas ItemAtlas;
    private UnityEngine.Material GrayMat;

    //怪物图片
    private Image FightImage;

    //战斗进入
    private Button FightBtn;
    private Image FightImg;
    private Text FightLab;

    //刷新
    private Button RefreshBtn;
    private Image RefreshImg;

    //血条
    private Image EnergySilder;

    //进入按钮
    private Button EnterBtn;
    private Image EnterImg;

    //是否可以开始战斗(能量是否ok)
    private bool isCanFight;
    //掉落物
    private string itemid;
    //怪物配置表
    private MonsterTableGenerate monsterTable;
    //怪物预制体
    private GameObject monster;

    public override void OnOpen()
    {
        if (!FightAtlas)
        {
            FightAtlas = ResourceManager.Load<SpriteAtlas>("FightIcon");
        }
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        //获取材质球
        if (!GrayMat)
        {
            GrayMat = ResourceManager.Load<Material>("Default Grey");
        }

        // The panels are switched before CreateMonsterPre, which picks the spawn parent from
        // whichever panel is active.
        if (GameManager.Instance.FightData.isOver)
        {
            //进入界面
            GetGameObject("Enter").gameObject.SetActive(true);
            GetGameObject("Fight").gameObject.SetActive(false);
            GetGameObject("Settlement").gameObject.SetActive(true);
            if (GameManager.Instance.FightData.isWin)
            {
                // Random.Range with int arguments excludes the maximum, so ids run from Amm100001
                // to Amm100105; a loss keeps the previous MonsterId.
                GameManager.Instance.FightData.MonsterId = "Amm" + UnityEngine.Random.Range(100001, 100106);
                CreateMonsterPre();
                // Rolls the reward into itemid, which the settlement buttons later add to the
                // backpack.
                CreateItem();
            }
            else
            {
                CreateMonsterPre();
            }
        }
        else
        {
            //进入界面
            GetGameObject("Enter").gameObject.SetActive(true);
            GetGameObject("Fight").gameObject.SetActive(false);
            GetGameObject("Settlement").gameObject.SetActive(false);
        }

        // These references must be cached before InitBtnEvent, because its RefreshFightValue call
        // uses EnterImg and SetGray uses FightImg, RefreshImg and FightImage.
        FightBtn = GetButton("FightBtn");
        RefreshBtn = GetButton("RefreshBtn");
        EnterBtn = GetButton("EnterBtn");
        FightImg = GetImage("FightBtn");
        RefreshImg = GetImage("RefreshBtn");
        EnterImg = GetImage("EnterBtn");
        FightImage = GetImage("FightImage");
        FightLab = GetText("FightLab");

        EnergySilder = GetImage("EnergySilder");


        InitBtnEvent();
        Translate();
    }

    private void Translate()
    {
        // The labels reuse FeiChuan_ language keys.
        GetText("EnterLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10001");
        GetText("FightLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10002");
        GetText("HP").text = GameManager.Instance.GetLanguageByString("FeiChuan_10004");
        GetText("Skill").text = GameManager.Instance.GetLanguageByString("FeiChuan_10005");
        GetText("Attack").text = GameManager.Instance.GetLanguageByString("FeiChuan_10006");
        GetText("EndLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10007");
        GetText("ContinueLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10008");
        GetText("FightTime").text = GameManager.Instance.GetLanguageByString("FeiChuan_10009");
    }

    private void InitBtnEvent()
    {
        //战斗
        AddOnClickListener("FightBtn", OnFightClick);
        //进入
        AddOnClickListener("EnterBtn", OnEnterClick);
        //刷新
        AddOnClickListener("RefreshBtn", OnRefreshClick);
        //关闭
        AddOnClickListener("CloseBtn", OnCloseClick);

        //结算返回
        AddOnClickListener("EndBtn", OnEndClick);
        //结算栏继续
        AddOnClickListener("ContinueBtn", OnContinueClick);
        GlobalEvent.AddEvent(UIEventType.RefreshFightValue, RefreshFightValue);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);

        // Called once here so the bar and button sprites match the current energy as soon as the
        // window opens.
        RefreshFightValue();
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void RefreshFightValue(params object[] args)
    {
        // Energy is used directly as the fill, so a full bar is 1.
        GetImage("EnergySilder").fillAmount = GameManager.Instance.PlayerData.EnergyValue;
        //设置灰色材质球
        if(GameManager.Instance.PlayerData.EnergyValue < 1)
        {
            // isCanFight is true while energy is below 1, for example 0.6; OnEnterClick then
            // refuses to enter and EnterBtn gets "rprpush". At 1 or more it is false and the
            // sprite is "rpgpush".
            isCanFight = true;
        }
        else
        {
            isCanFight = false;
        }
        // Runs on every refresh, so the Fight and Refresh buttons and the monster image stay grey
        // and unclickable until OnEnterClick calls SetNormal.
        SetGray();
        //设置战斗按钮图片样式
        if (isCanFight)
        {
            EnterImg.sprite = FightAtlas.GetSprite("rprpush");
        }
        else
        {
            EnterImg.sprite = FightAtlas.GetSprite("rpgpush");
        }
    }

    //战斗
    private void OnFightClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();        //断开主角和导航
        // The agent is disabled so the teleport below is set straight on the transform; Wait
        // enables it again after the delay.
        GameManager.Instance.player.navMeshAgent.enabled = false;
        //传送到战斗场景
        GameManager.Instance.player.transform.position = GameManager.Instance.fightLand.InitLand();
        //等待场景切换过来
        StartCoroutine("Wait");
    }

    IEnumerator Wait()
    {
        // Waits on the shared GameManager delay so the fight land is in place before the fight
        // state is set.
        yield return GameManager.Instance.delay;
        //连接主角和导航
        GameManager.Instance.player.navMeshAgent.enabled = true;
        //开始战斗
        GameManager.Instance.FightData.isStartFight = true;
        // HP is reset to full and RefreshHP is sent so the HP display shows the reset value.
        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        GameManager.Instance.fightLand.InitMonster();
        //角色控制
        GameManager.Instance.player.PlayerIdle();
        //关闭界面
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
        //关闭协程
        StopCoroutine("Wait");
    }

    //进入
    private void OnEnterClick(InputUIOnClickEvent inputEvent)
    {
        //判断能量
        if(isCanFight)
        {
            Debug.Log("能量不足");
            return;
        }

        // Switching to the Fight panel first makes CreateMonsterPre spawn under CreatePos.
        GetGameObject("Enter").gameObject.SetActive(false);
        GetGameObject("Fight").gameObject.SetActive(true);
        GetGameObject("Settlement").gameObject.SetActive(false);
        GameManager.Instance.player.SetPos();
        GameManager.Instance.FightData.MonsterId = "Amm"+UnityEngine.Random.Range(100001, 100106);
        // monsterTable must be loaded before RefreshMonsterPro, which reads every stat from it;
        // only this method and OnRefreshClick set it.
        monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(GameManager.Instance.FightData.MonsterId);
        CreateMonsterPre();
        SetNormal();
        RefreshMonsterPro();
    }

    //刷新
    private void OnRefreshClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.FightData.MonsterId = "Amm"+UnityEngine.Random.Range(100001, 100106);
        monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(GameManager.Instance.FightData.MonsterId);
        CreateMonsterPre();
        RefreshMonsterPro();
    }


    //创建怪物
    private void CreateMonsterPre()
    {
        // The Fight panel is checked before Settlement; if neither is active, no model is created.
        if (GetGameObject("Fight").activeSelf)
        {
            CreateMonster(GameManager.Instance.FightData.MonsterId, GetGameObject("CreatePos"));
            return;
        }

        if (GetGameObject("Settlement").activeSelf)
        {
            CreateMonster(GameManager.Instance.FightData.MonsterId, GetGameObject("SettleCreatePos"));
            return;
        }
    }

    private void CreateMonster(string MonsterId, GameObject parentObj)
    {
        //创建怪物
        if (monster!=null)
        {
            // The previous model is destroyed first, so the window holds at most one.
            Destroy(monster);
        }
        monster = GameObjectManager.CreateGameObject("mantis", parentObj);
        //更改坐标
        monster.transform.position = parentObj.transform.position;
        // The model is tilted 15 degrees on x, scaled by 200 so it shows at UI size, and put on
        // layer 5, Unity's built-in UI layer; the prefab spawned under the parent is "mantis".
        monster.transform.localEulerAngles = new Vector3(15, 0, 0);
        monster.transform.localScale = new Vector3(200f, 200f, 200f);
        monster.layer = 5;
        monster.tag = "Untagged";
    }

    //刷新怪物信息
    public void RefreshMonsterPro()
    {
        GetText("NameLab").text = GameManager.Instance.GetLanguageByString(monsterTable.m_TId);
        GetText("HPLab").text = monsterTable.m_HP.ToString();
        GetText("SkillLab").text = monsterTable.m_DEF.ToString();
        GetText("AttackLab").text = monsterTable.m_ATK.ToString();
        GetText("DesLab").text = GameManager.Instance.GetLanguageByString(monsterTable.m_TDId);
    }

    private void CreateItem()
    {
        // The maximum is excluded, so rewards run from Amg101001 to Amg101008.
        itemid = "Amg" + UnityEngine.Random.Range(101001,101009);
        ItemTableGenerate ItemGenerate = DataGenerateManager<ItemTableGenerate>.GetData(itemid);
        GetImage("getImage").sprite = ItemAtlas.GetSprite(ItemGenerate.m_Icon);
    }

    private void OnCloseClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    //结算返回
    private void OnEndClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        //交互主角和导航
        GameManager.Instance.player.navMeshAgent.enabled = false;
        //传送回进入战斗场景
        GameManager.Instance.player.transform.position = GameManager.Instance.PlayerData.MapPos;
        //交互主角和导航
        GameManager.Instance.player.navMeshAgent.enabled = true;
        //解除战斗状态
        GameManager.Instance.FightData.isStartFight = false;
        //结算结束
        GameManager.Instance.FightData.isOver = false;
        //销毁怪物
        GameManager.Instance.fightLand.DestoryMonster();
        // itemid is set only by CreateItem on the win path, so after a loss nothing is added.
        if (itemid!=null)
        {
            //将物品添加到背包
            GameManager.Instance.BackpackData.AddItem(itemid, 1);
        }

        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    //结算继续战斗
    private void OnContinueClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        //判断胜利
        if (GameManager.Instance.FightData.isWin)
        {
            //销毁才创建
            GameManager.Instance.fightLand.InitMonster();
            // On a win, a new monster is spawned in the fight land, the reward is granted and the
            // window closes; on a loss the window stays open and only a log line is written.
            if (itemid != null)
            {
                //将物品添加到背包
                GameManager.Instance.BackpackData.AddItem(itemid, 1);
            }

            //关闭界面
            UIManager.CloseUIWindow(this, true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
            return;
        }
        Debug.Log("没有能量！！！");
    }

    //设置置灰
    private void SetGray()
    {
        // Grey material plus raycastTarget false makes both buttons unclickable; FightImage is
        // only greyed.
        FightImg.material = GrayMat;
        FightImg.raycastTarget = false;
        RefreshImg.material = GrayMat;
        RefreshImg.raycastTarget = false;
        FightImage.material = GrayMat;
    }

    //设置正常
    private void SetNormal()
    {
        // A null material returns each Image to the default UI material.
        FightImg.material = null;
        FightImg.raycastTarget = true;
        RefreshImg.material = null;
        RefreshImg.raycastTarget = true;
        FightImage.material = null;
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base enter animation runs as its own coroutine while this one waits a frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        //释放事件回调
        GlobalEvent.RemoveEvent(UIEventType.RefreshFightValue, RefreshFightValue);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    private void OnDisable()
    {
    }

}
