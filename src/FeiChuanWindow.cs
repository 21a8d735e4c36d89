/*
 * Runs the airship repair screen. Each part button in repairList is hidden once its AirShipData
 * flag is set, and its sprite shows whether backpack plus warehouse stock covers that part's
 * material list. Clicking a part opens the Repair panel through InitItem, which stores the part's
 * config in airship and sets isRepair. The Repair button reads that shared state to mark the part
 * repaired and take the materials, from the backpack first and then from the warehouse. While
 * guide step "Task10101" is active, each step toggles highlight objects, and closing the window
 * advances the guide; RepairItem draws one material slot with its icon and an owned/required
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

//飞船界面
public class FeiChuanWindow : UIWindowBase
{
    /// <summary>
    /// One RepairItem per goodsList slot, built in Awake in the same order, so condition i of a
    /// part is drawn in slot i; a part's condition count must not exceed the number of slots.
    /// </summary>
    private List<RepairItem> RepairList = new List<RepairItem>();
	//引导相关
	public ListGuildGenerate ListGuide;
	public FGuideData fGuide;
	//飞船维修
	public List<GameObject> goodsList;
	/// <summary>
	/// Each part button's GameObject name is its key in both AirShipData and the AirshipGenerate
	/// table, and OnRepairBtnClick turns the name back into an index, so list order must follow the
	/// numeric suffix of the names.
	/// </summary>
	public List<Image> repairList;
	private RepairItem repairItem;
	/// <summary>
	/// Set by InitItem for the most recently clicked part and read by OnRepairBtnClick, so it only
	/// means something after a part has been clicked.
	/// </summary>
	private bool isRepair=false;
	private string clickKey;
	public List<Text> RepairTextList = new List<Text>();//飞船维修翻译字段

	private SpriteAtlas spriteAtlas=null;
	/// <summary>
	/// Holds the config of whichever part was loaded last; OnOpen's IsCanRepair loop overwrites it,
	/// and so does InitItem, and OnRepairBtnClick and OnGoodItemDown act on that last part.
	/// </summary>
	private AirshipGenerate airship;


	private void Awake() {
		for (int i = 0; i < goodsList.Count; i++)
		{
			repairItem=new RepairItem(goodsList[i]);
			RepairList.Add(repairItem);
		}
	}

	public override void OnOpen()
	{
		//处理引导
		if(GameManager.Instance.GuideData.IsOpen)
        {
			//判断新手引导的进度
			fGuide = GameManager.Instance.GuideData.Task;
			if (fGuide != null && fGuide.CurGuideID == "Task10101")
			{
				//飞船功能引导打开
				GetGameObject("AirShip01Guide").SetActive(true);
			}
        }

		spriteAtlas = ResourceManager.Load<SpriteAtlas>("FightIcon");

		for(int i=0;i< repairList.Count; i++)
        {
			// A part whose flag is true (already repaired) is hidden, but its sprite below is
			// still set from the current material counts.
			repairList[i].gameObject.SetActive(!GameManager.Instance.AirShipData.AirShipDic[repairList[i].name]);
			if(IsCanRepair(i))
            {
				repairList[i].sprite = spriteAtlas.GetSprite("ovshrr");
			}
			else
            {
				repairList[i].sprite = spriteAtlas.GetSprite("ovshre");
			}
		}
		InitEvent();
		GetGameObject("Tips").gameObject.SetActive(false);
		GetGameObject("Repair").gameObject.SetActive(false);
		Translate();

		// When GetIsStart is true, both buttons get the active sprites and take raycasts;
		// otherwise they get the other sprites and raycastTarget false, so clicks pass through
		// them.
		if(GameManager.Instance.AirShipData.GetIsStart())
        {
			GetImage("AirShipBtn").sprite= spriteAtlas.GetSprite("ovbug2");
			GetImage("AirShipBtn").raycastTarget = true;
			GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbug3");
			GetImage("StartBtn").raycastTarget = true;
		}
		else
        {
			GetImage("AirShipBtn").sprite = spriteAtlas.GetSprite("ovbgg5");
			GetImage("AirShipBtn").raycastTarget = false;
			GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbgg4");
			GetImage("StartBtn").raycastTarget = false;
		}
	}

	private void Translate()
    {
		// This one entry holds several labels joined by '|', assigned to RepairTextList in order;
		// for example "A|B|C" fills the first three texts, so the segment count must not exceed
		// the list size.
		string[] TextArray = GameManager.Instance.GetLanguageByString("FeiChuan_10003").Split('|');

		for (int i = 0; i < TextArray.Length; i++)
		{
			RepairTextList[i].text = TextArray[i];
		}
		GetText("DesText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10001");
		GetText("StartText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10002");
		GetText("RepairText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10004");
		GetText("RepairBtnText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10005");
		GetText("TipsText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10006");
		GetText("AirShipText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10010");
		GetText("GoEarthText").text = GameManager.Instance.GetLanguageByEnter("FeiChuan_10011");
		GetText("LaunchText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10012");
	}


	//判断材料够不够
	private bool IsCanRepair(int index)
    {
		// Each condition, once its double quotes are removed, reads "itemId,count"; the result
		// becomes true only if every condition is met, the loop stops at the first shortfall, and
		// a part with no conditions returns false.
		bool isCanRepair=false;
		string key = repairList[index].name;//当前飞船组件key
		airship= DataGenerateManager<AirshipGenerate>.GetData(key);
		for(int i=0;i<airship.m_Condition.Length;i++)//遍历
        {
			string itemid = airship.m_Condition[i].Replace("\"", "").Split(',')[0];
            int num = int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]);
			GoodItem goodItem = GameManager.Instance.BackpackData.GetItem(itemid);
			int count = 0;
			// Both branches give backpack count plus warehouse count, with backpack count taken as
			// 0 when the backpack has no entry; for example 2 in the backpack plus 1 in the
			// warehouse against a need of 3 passes.
			if (goodItem != null)
			{
				count += goodItem.goodsCount;
				count += GameManager.Instance.WarehouseData.GetItemNum(itemid);
			}
			else
			{
				count = GameManager.Instance.WarehouseData.GetItemNum(itemid);
			}

			if (count >= num)
            {
				isCanRepair = true;
            }
			else
            {
				isCanRepair = false;
				break;
            }
        }
		return isCanRepair;
    }

	private void InitEvent()
    {
		AddOnClickListener("Close", OnCloseClick);
		AddOnClickListener("StartBtn", OnStartBtnClick);
		AddOnClickListener("AirShipBtn", OnAirShipBtnClick);
		AddOnClickListener("CloseBtn", OnCloseRepairClick);
		AddOnClickListener("RepairBtn", OnRepairBtnClick);
		AddOnClickListener("Tips", OnCloseTipsClick);
		AddOnClickListener("CloseGoEarthBtn", OnCloseGoEarthTipsClick);
		AddOnClickListener("LaunchBtn", OnClickLaunchBtn);
		for (int i = 0; i < repairList.Count; i++)
		{
			AddOnClickListener(repairList[i].name, OnBtnClick);
		}
		// Removed again in ExitAnim, so each open adds one subscription and each exit drops it.
		GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
	}

	//传送按钮
	private void OnAirShipBtnClick(InputUIOnClickEvent inputEvent)
    {
		// The transport path sets type 2 before opening SkinWindow, while the launch button sets
		// 1.
		GameManager.Instance.AirShipData.AirShipType = 2;//设置飞船类型
		CloseGameUI();
		UIManager.OpenUIWindow<SkinWindow>();
    }

	private void CloseGameUI(params object[] args)
    {
		// The window is destroyed only in the close callback, after the close has finished.
		UIManager.CloseUIWindow(this, true, (UI, objs) =>
		{
			UIManager.DestroyUI(this);
		});
	}

	private void OnCloseTipsClick(InputUIOnClickEvent inputEvent)
    {
		GetGameObject("Tips").gameObject.SetActive(false);
    }

	private void OnCloseGoEarthTipsClick(InputUIOnClickEvent inputEvent)
    {
		GetGameObject("GoEarthTips").SetActive(false);
	}
	private void OnClickLaunchBtn(InputUIOnClickEvent inputEvent)
    {
		GameManager.Instance.AirShipData.AirShipType = 1;
		UIManager.OpenUIWindow<GameOverWindow>();
		UIManager.CloseUIWindow(this, true, (UI, objs) =>
		{
			UIManager.DestroyUI(this);
		});
	}

	//修复
	private void OnRepairBtnClick(InputUIOnClickEvent inputEvent)
	{
		//判断材料够不够
		if(isRepair)
        {
			// isRepair is true in this branch, so this marks clickKey's part as repaired.
			GameManager.Instance.AirShipData.SetValue(clickKey, isRepair);
			GetGameObject("Repair").SetActive(false);
			for (int i = 0; i < RepairList.Count; i++)
			{
				RepairList[i].gameobject.SetActive(false);
			}
			// Substring(7) drops the seven-character prefix of names like "AirShip03", leaving
			// "03", which gives 3 and index 2.
			repairList[int.Parse(clickKey.Substring(7)) - 1].gameObject.SetActive(false);
			//扣掉对应材料
			for (int i = 0; i < airship.m_Condition.Length; i++)//遍历
			{
				// Deduction order: backpack first, and the remainder from the warehouse. For
				// example, a need of 5 with 3 in the backpack removes 3, leaves num 2, and
				// subtracts 2 from the warehouse; with 7 in the backpack it removes 5, num becomes
				// 0 and the warehouse is not touched.
				string[] itemstr = airship.m_Condition[i].Replace("\"", "").Split(',');
				int num = int.Parse(itemstr[1]);
				//先从背包中扣
				if (GameManager.Instance.BackpackData.GetItem(itemstr[0]) != null)
				{
					int itemNum = GameManager.Instance.BackpackData.GetItem(itemstr[0]).goodsCount;
					if (itemNum >= int.Parse(itemstr[1]))//背包中扣除
					{
						GameManager.Instance.BackpackData.RemoveItem(itemstr[0], num, false, false);
						num = 0;
                    }
					else
					{
						num -= itemNum;
						GameManager.Instance.BackpackData.RemoveItem(itemstr[0], itemNum, false, false);
					}
				}
				//仓库中扣除
				if(num!=0)
                {
					GameManager.Instance.WarehouseData.SubItem(itemstr[0], num);
				}
			}

			// Re-evaluated here because this repair may have been the one that lets GetIsStart
			// return true, so the buttons update without reopening the window.
			if (GameManager.Instance.AirShipData.GetIsStart())
			{
				GetImage("AirShipBtn").sprite = spriteAtlas.GetSprite("ovbug2");
				GetImage("AirShipBtn").raycastTarget = true;
				GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbug3");
				GetImage("StartBtn").raycastTarget = true;
			}
			else
			{
				GetImage("AirShipBtn").sprite = spriteAtlas.GetSprite("ovbgg5");
				GetImage("AirShipBtn").raycastTarget = false;
				GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbgg4");
				GetImage("StartBtn").raycastTarget = false;
			}

			//判断引导
			if (GameManager.Instance.GuideData.IsOpen)
			{
				fGuide = GameManager.Instance.GuideData.Task;
				// After a successful repair, the guide moves its highlight from the Repair button
				// to the close buttons.
				if (fGuide != null && fGuide.CurGuideID == "Task10101")
				{
					//第一个关闭
					GetGameObject("RepairBtnGuide").SetActive(false);
					//第二个出啦
					GetGameObject("CloseBtnGuide").SetActive(true);
					GetGameObject("CloseGuide").SetActive(true);
					GetGameObject("MainBG").SetActive(true);
				}
			}
		}
        else
        {
			// The Tips panel stays up until it is clicked, which hides it through
			// OnCloseTipsClick.
			GetGameObject("Tips").gameObject.SetActive(true);
			//判断引导
			if (GameManager.Instance.GuideData.IsOpen)
			{
				fGuide = GameManager.Instance.GuideData.Task;
				if (fGuide != null && fGuide.CurGuideID == "Task10101")
				{
					GetGameObject("RepairBtnGuide").SetActive(false);
					GetGameObject("CloseBtnGuide").SetActive(true);
					GetGameObject("RepairBG").SetActive(true);
					// SetAsLastSibling draws these last among their siblings in UGUI, so the
					// backdrop and then the close button sit above the rest.
					GetRectTransform("RepairBG").SetAsLastSibling();
					GetRectTransform("CloseBtn").SetAsLastSibling();
				}
			}
		}
	}

	//下面物品栏按下
	public void OnGoodItemDown(int index)
    {
		GetGameObject("goodsTips").gameObject.SetActive(true);
		// The tooltip is moved onto the pressed slot's position.
		GetGameObject("goodsTips").transform.position = RepairList[index].gameobject.transform.position;
		// The index refers to the last loaded part's condition list, the same order in which
		// InitItem filled the slots.
		string id= airship.m_Condition[index].Replace("\"", "").Split(',')[0];
		GetText("TipsName").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(id).m_Tid);
	}

	//下面物品栏离开
	public void OnGoodItemUp(int index)
    {
		GetGameObject("goodsTips").gameObject.SetActive(false);
	}

	private void OnCloseRepairClick(InputUIOnClickEvent inputEvent)
    {
		GetGameObject("Repair").gameObject.SetActive(false);
		for (int i = 0; i < RepairList.Count;i++)
        {
			RepairList[i].gameobject.SetActive(false);
        }
		//判断引导
		if (GameManager.Instance.GuideData.IsOpen)
		{
			fGuide = GameManager.Instance.GuideData.Task;
			if (fGuide != null && fGuide.CurGuideID == "Task10101")
			{
				//第一个关闭
				GetGameObject("CloseBtnGuide").SetActive(false);
				//第二个出啦
				GetGameObject("CloseGuide").SetActive(true);
				GetGameObject("RepairBG").SetActive(false);
				GetGameObject("MainBG").SetActive(true);
			}
		}
	}

	//出发按钮
	private void OnStartBtnClick(InputUIOnClickEvent inputEvent)
    {
		GetGameObject("GoEarthTips").SetActive(true);
	}


	//飞船组件按钮
	private void OnBtnClick(InputUIOnClickEvent inputEvent)
    {
		// The clicked component's name is the part key used for every later lookup.
		clickKey = inputEvent.m_compName;
		//引导中只响应第一个零部件
		if (GameManager.Instance.GuideData.IsOpen)
		{
			fGuide = GameManager.Instance.GuideData.Task;
			if (fGuide != null && fGuide.CurGuideID == "Task10101")
			{
				// During the guide step, only the first part opens the panel.
				if (clickKey != "AirShip01")
					return;
				//第一个关闭
				GetGameObject("AirShip01Guide").SetActive(false);
				//第二个出啦
				GetGameObject("RepairBtnGuide").SetActive(true);
				GetGameObject("RepairBG").SetActive(true);
				GetRectTransform("RepairBG").SetAsLastSibling();
				GetRectTransform("RepairBtn").SetAsLastSibling();
			}
		}

		GetGameObject("Repair").gameObject.SetActive(true);
		AirshipGenerate airshipGenerate = DataGenerateManager<AirshipGenerate>.GetData(clickKey);
		GetText("NameText").text= GameManager.Instance.GetLanguageByString(airshipGenerate.m_TNId);
		InitItem(clickKey);
    }

	//下方显示维修材料
	private void InitItem(string key)
    {
		// The first loop fills the slots; the second repeats IsCanRepair's backpack-plus-warehouse
		// check to set isRepair for the Repair button.
		airship = DataGenerateManager<AirshipGenerate>.GetData(key);
		for(int i=0;i< airship.m_Condition.Length; i++)
        {
			RepairList[i].gameobject.SetActive(true);
			RepairList[i].InitData(airship.m_Condition[i].Replace("\"","").Split(',')[0], int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]));
		}

		for(int i=0;i< airship.m_Condition.Length; i++)
        {
			//计算拥有的各种材料数量
			int count = 0;
			if (GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", "").Split(',')[0]) != null)
			{
				count += GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", "").Split(',')[0]).goodsCount;
			}
			count += GameManager.Instance.WarehouseData.GetItemNum(airship.m_Condition[i].Replace("\"", "").Split(',')[0]);
            //判断数量是否够
            if (count >= int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]))
            {
                isRepair = true;
            }
            else
            {
                isRepair = false;
                // Stopping at the first short material leaves isRepair false, whatever later
                // conditions hold.
                break; ;
            }
        }
	}

	private void OnCloseClick(InputUIOnClickEvent e)
	{
		// While the first-part highlight is showing, closing is ignored, so the guide has to go
		// through the part first.
		if (GetGameObject("AirShip01Guide").activeSelf)
			return;
		//引导
		if (GameManager.Instance.GuideData.IsOpen)
		{
			fGuide = GameManager.Instance.GuideData.Task;
			if (fGuide != null && fGuide.CurGuideID == "Task10101")
			{
				GetGameObject("CloseGuide").SetActive(false);
				GetGameObject("MainBG").SetActive(false);
				// Advances the guide: the next entry's key becomes current, its m_NextID becomes
				// next, and the result is saved.
				ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
				fGuide.CurGuideID = ListGuide.m_key;
				fGuide.NextGuideID = ListGuide.m_NextID;
				GameManager.Instance.GuideData.SetNewGuideData(fGuide);
			}
		}
		GameManager.Instance.CloseWindowSFX();
		// Begin is also set true in ExitAnim, so every exit path sets it.
		GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
		{
			UIManager.DestroyUI(this);
		});
	}

	public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
	{
		GameManager.Instance.Begin = true;
		GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
		// Fades the window through AnimSystem.UguiAlpha and starts the base ExitAnim only in the
		// fade's completion callback, so the base exit runs after the fade.
		AnimSystem.UguiAlpha(gameObject, null, 0, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1, l_animComplete => StartCoroutine(base.ExitAnim(animComplete, callBack, objs)));
		yield return new WaitForEndOfFrame();
	}
}

//飞船维修中的单个物品类
public class RepairItem
{
	public GameObject gameobject;
	private Image Icon;
	private Text Value;
	/// <summary>
	/// Each RepairItem loads the item icon atlas when it is constructed.
	/// </summary>
	private SpriteAtlas ItemIcon = ResourceManager.Load<SpriteAtlas>("ItemIcon");
	public RepairItem( GameObject obj)
	{
		gameobject = obj;
		// The slot prefab must have children named "Icon" and "Num".
		Icon = Utils.FindBehaviour<Image>(gameobject.transform, "Icon");
		Value= Utils.FindBehaviour<Text>(gameobject.transform, "Num");
	}

	/// <summary>
	/// Shows owned/required with rich-text colour on the owned number, green when backpack plus
	/// warehouse is enough and red otherwise; for example, owning 2 of 3 shows a red "2" and then
	/// "/3".
	/// </summary>
	public void InitData(string itemId,int count)
    {
		ItemTableGenerate itemTableGenerate=	DataGenerateManager<ItemTableGenerate>.GetData(itemId.Replace("\"",""));
		Icon.sprite=ItemIcon.GetSprite(itemTableGenerate.m_Icon);
		GoodItem goodItem = GameManager.Instance.BackpackData.GetItem(itemId);
		int num = 0;
		if (goodItem != null)
		{
			num += goodItem.goodsCount;
			num += GameManager.Instance.WarehouseData.GetItemNum(itemId);
		}
		else
		{
			num = GameManager.Instance.WarehouseData.GetItemNum(itemId);
		}
		if (num >=count)
        {
			Value.text = string.Format("<color=#608100>{0}</color>/{1}",num, count);
		}
		else
        {
			Value.text = string.Format("<color=#B9382C>{0}</color>/{1}", num, count);
		}
	}
}
