/*
 * Keeps the player's backpack as a dictionary of GoodItem records keyed by goods id, stored per
 * save archive through RecordManager, plus a sorted, stack-split itemList that InitBackpackData
 * rebuilds after each change. AddItem and RemoveItem route each item by its table m_Type: -1 goes
 * to special resources, 1 and 2 stack under one key (box items get their own suffixed key and a
 * BoxItems entry), and 3 and 4 create one suffixed entry per unit. UseItem and CancleItem apply or
 * revert stat effects through AddPerproty and set or clear the equipped weapon or equipment in
 * PlayerData. Light and O2 keep the PlayerData light-time and oxygen totals in step as the listed
 * light and oxygen ids enter or leave, and UseLight and UseO2 pick the next item to draw from.
 * Mutating methods finish by calling InitBackpackData and dispatching refresh events so the UI
 * re-reads itemList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackpackData
{
	/// <summary>
	/// Record group name: the archive name joined with the type name, so each save archive keeps
	/// separate backpack records.
	/// </summary>
	private readonly string dataName;

	/// <summary>
	/// Capacity in units, not in slots. It is loaded with a constant-table default and raised by
	/// AddBackPackCount.
	/// </summary>
	private int allChequerCount;

	/// <summary>
	/// Sum of goodsCount over every entry. InitBackpackData recomputes it, and it is never saved.
	/// AddItem compares it with allChequerCount.
	/// </summary>
	private int selfChequerCount;

	/// <summary>
	/// Keys are the plain table id for stackable items, or the id plus "_" and a generated id for
	/// gear and box items. Table lookups always use the part before the first underscore.
	/// </summary>
	private Dictionary<string, GoodItem> items
	{
		get;
		set;
	}

	/// <summary>
	/// Derived view of items that InitBackpackData rebuilds. Its entries are new GoodItem copies,
	/// so editing one does not change items.
	/// </summary>
	public List<GoodItem> itemList = new List<GoodItem>();

	/// <summary>
	/// Per-m_Type flag that AddItem sets to true when something of that type is added. It is saved
	/// with the items.
	/// </summary>
	public Dictionary<int, bool> backpackPageDic;

	public bool isFull;

	/// <summary>
	/// With isClean the stored records for this archive are wiped and nothing is read, so items
	/// starts empty and backpackPageDic is not loaded.
	/// </summary>
	public BackpackData(bool isClean = false)
	{
		dataName = GameManager.Instance.ArchiveName + GetType();
		items = new Dictionary<string, GoodItem>();
		if (isClean)
		{
			CleanRecord();
		}
		else
		{
			LoadData();
		}
	}

	public void LoadData()
	{
		items.Clear();
		// The stored dictionary replaces the field, so any reference taken earlier through Items()
		// still points to the old, emptied instance.
		items = RecordManager.GetTRecord(dataName, "Item", new Dictionary<string, GoodItem>());
		backpackPageDic = RecordManager.GetTRecord(dataName, "backpackPageDic", new Dictionary<int, bool>());
		// When no value is stored, the default capacity comes from constant Con0028, parsed as an
		// int.
		allChequerCount = RecordManager.GetIntRecord(dataName, "AllChequerCount", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0028").m_Note));
		// itemList and selfChequerCount are not stored, so they must be rebuilt from the loaded
		// items.
		InitBackpackData();
	}

	public void SaveData()
	{
		// Only items, capacity and page flags are written. The derived itemList and unit count are
		// rebuilt on load.
		RecordManager.SaveRecord(dataName, "Item", items);
		RecordManager.SaveRecord(dataName, "AllChequerCount", allChequerCount);
		RecordManager.SaveRecord(dataName, "backpackPageDic", backpackPageDic);
	}

	public void CleanRecord()
	{
		if (items != null)
		{
			items.Clear();
		}
		// Wipes every stored key under dataName. The in-memory capacity and page flags keep their
		// values.
		RecordManager.CleanRecord(dataName);
	}

	public Dictionary<string, GoodItem> Items()
	{
		return items;
	}

	public void AddItem()
	{
	}

	/// <summary>
	/// Returns whether the item was accepted. isWareMove marks items returning from the warehouse,
	/// which keep the given key. otherItem is handed to InitSpecialItem so that an existing gear
	/// object is inserted instead of new ones.
	/// </summary>
	public bool AddItem(string id, int num, bool isWareMove = false, GoodItem otherItem = null)
	{
		// The key may carry a "_" suffix, so only the base id selects the table row.
		ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
		bool flag = false;
		// Special resources bypass capacity and items entirely, but still reach the guide checks
		// and the refresh below.
		if (data.m_Type == -1)
		{
			flag = true;
			GameManager.Instance.SpecialResourceData.AddSpecialResource(id, num, data.m_ItemType);
		}
		else
		{
			// The whole batch is refused, never partly added. Example: with 18 units held and
			// capacity 20, adding 3 gives 21 > 20 and is refused, while adding 2 fills the bag
			// exactly.
			if (selfChequerCount + num > allChequerCount)
			{
				GameManager.Instance.player.PlayerIdle();
				GameManager.Instance.player.IsPickup = false;
				// While riding a carrier, the overflow goes to the carrier and its result is
				// returned at once, skipping the guide steps, page flags and refresh below.
				if (!string.IsNullOrEmpty(GameManager.Instance.carrierData.CurCarrier) && GameManager.Instance.carrierData.isRide)
				{
					flag = GameManager.Instance.carrierData.AddGoodItem(id, num);
					return flag;
				}
				// The message box opens only if it is not already showing, so repeated pickups do
				// not stack windows.
				if ((UnityEngine.Object)MessageBoxWindow.Instance == (UnityEngine.Object)null || !MessageBoxWindow.Instance.gameObject.activeSelf)
				{
					UIManager.OpenUIWindow("MessageBoxWindow", delegate
					{
						MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10003"), delegate
						{
						}, GameManager.Instance.GetLanguageByString("BuildTips_10004"), delegate
						{
						}, GameManager.Instance.GetLanguageByString("BuildTips_10005"), true, true, false);
					});
				}
				return false;
			}
			// This id reports success without storing anything or refreshing the UI.
			if (id == "Amg101011")
			{
				return true;
			}
			GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
			// A stackable item already present only grows its count. Gear and box entries live
			// under suffixed keys, so this branch reaches them only when the caller passes the
			// full key.
			if (items.ContainsKey(id))
			{
				items[id].goodsCount += num;
				flag = true;
			}
			else if (!items.ContainsKey(id))
			{
				switch (data.m_Type)
				{
				case 1:
				case 2:
				{
					GoodItem goodItem = new GoodItem();
					goodItem.goodsCount = num;
					goodItem.goodsType = data.m_Type;
					goodItem.useType = false;
					goodItem.itemType = data.m_ItemType;
					// Box items are tracked one key per item, each with its own time value.
					if (GameManager.Instance.boxData.isBox(goodItem))
					{
						if (isWareMove)
						{
							// Coming from the warehouse, the given key is kept and its time is
							// read back from boxData.
							goodItem.goodsId = id;
							goodItem.time = GameManager.Instance.boxData.getBoxTime(goodItem.goodsId);
							flag = true;
						}
						else
						{
							// When boxData reports its limit, the pickup is refused and nothing is
							// added.
							if (GameManager.Instance.boxData.isYeatMax())
							{
								GameManager.Instance.player.PlayerIdle();
								GameManager.Instance.player.IsPickup = false;
								if ((UnityEngine.Object)MessageBoxWindow.Instance == (UnityEngine.Object)null || !MessageBoxWindow.Instance.gameObject.activeSelf)
								{
									UIManager.OpenUIWindow("MessageBoxWindow", delegate
									{
										MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10007"), null, "", null, "");
									});
								}
								return false;
							}
							// A fresh suffixed key is used, with time starting at m_StackMax. The
							// same object goes into BoxItems so that RemoveItem can find it with
							// isContainkey.
							goodItem.goodsId = $"{id}_{IdGenerater.GenerateId()}";
							goodItem.time = data.m_StackMax;
							GameManager.Instance.boxData.BoxItems.Add(goodItem);
							flag = true;
						}
					}
					else
					{
						goodItem.goodsId = id;
						flag = true;
					}
					// Both box and plain stackables end up in items under goodsId.
					items.Add(goodItem.goodsId, goodItem);
					break;
				}
				case 3:
				case 4:
					// manualData is updated before the per-unit entries are created.
					GameManager.Instance.manualData.UpdateValue(id);
					InitSpecialItem(id, data.m_Type, data.m_ItemType, num, isWareMove, otherItem);
					flag = true;
					break;
				}
			}
		}
		// These guide checks run for every id that got this far, including special resources.
		if (id == "Amg130001" && GameManager.Instance.PlayerData.isStartTillGuide && GameManager.Instance.isStartTillFunction)
		{
			GameManager.Instance.PlayerData.TillGuideStep = 4;
		}
		if (data.m_key == "Amg401000")
		{
			GameManager.Instance.GuideData.IsHaveBox = true;
		}
		if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
		{
			FGuideData task = GameManager.Instance.GuideData.Task;
			// Moves the guide chain one step: the current id becomes the stored next id, and the
			// next id comes from that row's m_NextID.
			if (task != null && task.CurGuideID == "Task00505" && data.m_key == "Amg301004")
			{
				ListGuildGenerate data2 = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);
				task.CurGuideID = data2.m_key;
				task.NextGuideID = data2.m_NextID;
				GameManager.Instance.GuideData.SetNewGuideData(task);
			}
			else if (task != null && task.CurGuideID == "Task00811")
			{
				ListGuildGenerate data3 = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);
				task.CurGuideID = data3.m_key;
				task.NextGuideID = data3.m_NextID;
				GameManager.Instance.GuideData.SetNewGuideData(task);
			}
		}
		// Special resources do not mark a backpack page.
		if (flag && data.m_Type != -1)
		{
			if (backpackPageDic.ContainsKey(data.m_Type))
			{
				backpackPageDic[data.m_Type] = true;
			}
			else
			{
				backpackPageDic.Add(data.m_Type, value: true);
			}
			GlobalEvent.DispatchEvent(GuideWindowName.BackpackPageDot);
		}
		// Rebuild before the events fire, so that listeners read the new itemList.
		InitBackpackData();
		GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
		GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
		if ((bool)GameManager.Instance.MainUiWindow)
		{
			GameManager.Instance.MainUiWindow.InitBuildItem();
		}
		return flag;
	}

	/// <summary>
	/// Without otherItem, count separate entries are made, each with goodsCount 1 and its own
	/// suffixed key; 3 units give 3 keys. With otherItem, that object is inserted once under id and
	/// count is not used.
	/// </summary>
	private void InitSpecialItem(string id, int type, int itemType, int count, bool isWareMove, GoodItem otherItem = null)
	{
		if (otherItem == null)
		{
			for (int i = 0; i < count; i++)
			{
				GoodItem goodItem = new GoodItem();
				goodItem.goodsId = $"{id}_{IdGenerater.GenerateId()}";
				goodItem.goodsType = type;
				goodItem.goodsCount = 1;
				goodItem.itemType = itemType;
				goodItem.useType = false;
				EquipTableGenerate data = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
				if (!string.IsNullOrEmpty(data.m_DurDecay))
				{
					goodItem.persistence = data.m_Durability;
					// After quotes are stripped, m_DurDecay holds two comma-separated ints. For a
					// raw value of "60,5", persistenceTime becomes 60 and persistenceReduce
					// becomes 5.
					goodItem.persistenceTime = int.Parse(data.m_DurDecay.Replace("\"", "").Split(',')[0]);
					goodItem.persistenceReduce = int.Parse(data.m_DurDecay.Replace("\"", "").Split(',')[1]);
				}
				// Light and oxygen ids start with time taken from the item table's m_UseNum.
				if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
				{
					ItemTableGenerate data2 = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
					goodItem.time = int.Parse(data2.m_UseNum);
				}
				if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
				{
					ItemTableGenerate data3 = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
					goodItem.time = int.Parse(data3.m_UseNum);
				}
				// The entry must be in items before Light and O2 run, because both only change the
				// totals for keys they find there.
				items.Add(goodItem.goodsId, goodItem);
				Light(goodItem.goodsId, 1);
				O2(goodItem.goodsId, 1);
			}
		}
		else
		{
			items.Add(id, otherItem);
			Light(id, 1);
			O2(id, 1);
		}
	}

	/// <summary>
	/// GetItem matches by base id, so this consumes from the first matching entry in dictionary
	/// order. RemoveLight runs first and subtracts that item's light time. Example: holding 2 and
	/// using 3 leaves -1, and the entry is dropped.
	/// </summary>
	public void UseItem(string id, int num)
	{
		GoodItem item = GetItem(id);
		if (item != null)
		{
			RemoveLight(item);
			if ((item.goodsCount -= num) <= 0)
			{
				items.Remove(item.goodsId);
			}
			InitBackpackData();
			GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
			if ((bool)GameManager.Instance.MainUiWindow)
			{
				GameManager.Instance.MainUiWindow.InitBuildItem();
			}
		}
	}

	/// <summary>
	/// Consumes one unit of the exact key, or equips it for types 3 and 4, then applies every use
	/// effect listed in the item table. An unknown key returns without doing anything.
	/// </summary>
	public void UseItem(string id)
	{
		if (!items.ContainsKey(id))
		{
			return;
		}
		ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
		// m_UseType and m_UseNum are parallel pipe-separated lists, and index i of one pairs with
		// index i of the other in the effect loop below.
		string[] array = data.m_UseType.Split('|');
		string[] array2 = data.m_UseNum.Replace("\"", "").Split('|');
		switch (data.m_Type)
		{
		case 1:
		case 2:
			// A buff item (code 307 first) is consumed only if IsCanUse allows it. Otherwise the
			// method returns before any effect or refresh.
			if (array.Length > 0 && array[0] == "307")
			{
				if (IsCanUse(array2[0]))
				{
					if (--items[id].goodsCount <= 0)
					{
						items.Remove(id);
					}
				}
				else
				{
					Debug.Log((object)"不能叠加");
					return;
				}
			}
			else if (--items[id].goodsCount <= 0)
			{
				items.Remove(id);
			}
			break;
		case 3:
			// Equipping a new weapon first cancels the current one, which reverts its base stats
			// and so keeps them from being counted twice.
			if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
			{
				CancleItem(GameManager.Instance.PlayerData.CurWeaponItem.goodsId);
			}
			items[id].useType = true;
			GameManager.Instance.PlayerData.CurWeaponItem = items[id];
			GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
			break;
		case 4:
			if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
			{
				CancleItem(GameManager.Instance.PlayerData.CurEquipItem.goodsId);
			}
			items[id].useType = true;
			GameManager.Instance.PlayerData.CurEquipItem = items[id];
			GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
			break;
		}
		// Each code applies its own effect: 401–403 add the equipment's base stats, 307 applies or
		// extends a buff, and 301 or 302 add a direct "type,value" pair.
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			switch (text)
			{
			default:
				if (text == "401" || text == "402" || text == "403")
				{
					EquipTableGenerate data2 = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
					if (data2.m_BaseType.Length == 0)
					{
						break;
					}
					// m_BaseType and m_BaseNum are read as parallel arrays.
					for (int j = 0; j < data2.m_BaseType.Length; j++)
					{
						AddPerproty(data2.m_BaseType[j], int.Parse(data2.m_BaseNum[j]));
					}
				}
				break;
			case "307":
			{
				BuffTableGenerate data3 = DataGenerateManager<BuffTableGenerate>.GetData(array2[i]);
				// Buffs with position 1 go on the player. An existing buff only gains time, while
				// a new one is added and its first effect applied, with the sign flipped when
				// m_IsNative is not 0. Other positions are only announced through RefreshBuff.
				if (data3.m_Position == 1)
				{
					if (IsHaveBuff(array2[i]))
					{
						AddBuffTime(data3.m_key, (int)data3.m_PersistTime);
					}
					else
					{
						GameManager.Instance.player.buffList.Add(new buff(data3));
						if (data3.m_IsNative == 0)
						{
							AddPerproty(data3.m_EffectType[0].ToString(), data3.m_effectParam1[0]);
						}
						else
						{
							AddPerproty(data3.m_EffectType[0].ToString(), -data3.m_effectParam1[0]);
						}
					}
				}
				else
				{
					GlobalEvent.DispatchEvent(UIEventType.RefreshBuff, data3.m_key);
				}
				break;
			}
			case "301":
			case "302":
				// Example: "3,50" calls AddPerproty("3", 50), which adds 50 to ATK.
				AddPerproty(array2[i].Split(',')[0], int.Parse(array2[i].Split(',')[1]));
				break;
			}
		}
		InitBackpackData();
		GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
		if ((bool)GameManager.Instance.MainUiWindow)
		{
			GameManager.Instance.MainUiWindow.InitBuildItem();
		}
	}

	/// <summary>
	/// Scans the whole list and returns true if any buff has this id.
	/// </summary>
	public bool IsHaveBuff(string buffId)
	{
		bool result = false;
		for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
		{
			if (buffId == GameManager.Instance.player.buffList[i].buffId)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Refuses a stack when the remaining time plus one more duration would pass duration ×
	/// maxCount. Example: duration 100 and maxCount 3 allow buffTime 150 (250 ≤ 300) but refuse 201
	/// (301 &gt; 300). With no such buff the result is true.
	/// </summary>
	public bool IsCanUse(string buffId)
	{
		bool result = true;
		BuffTableGenerate data = DataGenerateManager<BuffTableGenerate>.GetData(buffId);
		for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
		{
			if (buffId == GameManager.Instance.player.buffList[i].buffId && GameManager.Instance.player.buffList[i].buffTime + data.m_PersistTime > (float)data.m_PersistTime * (float)GameManager.Instance.player.buffList[i].maxCount)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same cap as IsCanUse. A stack that would pass it ends the loop without adding time.
	/// </summary>
	public void AddBuffTime(string buffId, int time)
	{
		for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
		{
			if (buffId == GameManager.Instance.player.buffList[i].buffId)
			{
				if (GameManager.Instance.player.buffList[i].buffTime + (float)time > (float)(time * GameManager.Instance.player.buffList[i].maxCount))
				{
					break;
				}
				GameManager.Instance.player.buffList[i].buffTime += (int)time;
			}
		}
	}

	/// <summary>
	/// Undoes the stat change made when the buff was added, using the opposite sign, unless
	/// m_AddType is 2.
	/// </summary>
	public void RemoveBuff(buff buff)
	{
		GameManager.Instance.player.buffList.Remove(buff);
		BuffTableGenerate data = DataGenerateManager<BuffTableGenerate>.GetData(buff.buffId);
		if (data.m_AddType != 2)
		{
			if (data.m_IsNative == 0)
			{
				AddPerproty(data.m_EffectType[0].ToString(), -data.m_effectParam1[0]);
			}
			else
			{
				AddPerproty(data.m_EffectType[0].ToString(), data.m_effectParam1[0]);
			}
		}
	}

	/// <summary>
	/// An empty key counts as success with nothing done, and a null key fails. With isToWareHouse
	/// the warehouse must accept the item first; if it refuses, nothing is removed. isThrow is
	/// passed to O2 and lets any gear leave the bag.
	/// </summary>
	public bool RemoveItem(string key, int count, bool isToWareHouse = false, bool isThrow = false)
	{
		if (key == "")
		{
			return true;
		}
		bool flag = false;
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		int type = DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]).m_Type;
		if (isToWareHouse)
		{
			// With InO2Range at or below 0 and the player more than 10 units from the world
			// origin, the transfer is refused with a warning.
			if (GameManager.Instance.PlayerData.InO2Range <= 0 && GameManager.Instance.player.transform.position.magnitude > 10f)
			{
				UIManager.OpenUIWindow("WarningWindow", delegate(UIWindowBase UI, object[] objs)
				{
					WarningWindow warningWindow = UI as WarningWindow;
					if ((bool)warningWindow)
					{
						warningWindow.Content.text = GameManager.Instance.GetLanguageByString("Warning_10007");
					}
				});
				return false;
			}
			// Warehouse space is counted in units: UseGirdNum + count must not exceed GirdNum.
			if (GameManager.Instance.WarehouseData.UseGirdNum + count <= GameManager.Instance.WarehouseData.GirdNum)
			{
				flag = GameManager.Instance.WarehouseData.AddItem(key, type, count, items[key]);
			}
			else
			{
				flag = false;
				if ((UnityEngine.Object)MessageBoxWindow.Instance == (UnityEngine.Object)null || !MessageBoxWindow.Instance.gameObject.activeSelf)
				{
					UIManager.OpenUIWindow("MessageBoxWindow", delegate
					{
						MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Notice_10011"), delegate
						{
						}, "", null, "", false, false, false);
					});
				}
			}
		}
		else
		{
			flag = true;
		}
		// Removal happens only if the key is present and the earlier step succeeded.
		if ((items.ContainsKey(key) ? true : false) & flag)
		{
			// Light and O2 read items[key] for their totals, so they run before the count changes.
			Light(key, -count);
			O2(key, -count, isThrow);
			switch (type)
			{
			case 1:
			case 2:
				// A box item leaves BoxItems only when it is not going to the warehouse.
				if (GameManager.Instance.boxData.isBox(items[key]) && isContainkey(key) != -1 && !isToWareHouse)
				{
					GameManager.Instance.boxData.BoxItems.RemoveAt(isContainkey(key));
				}
				// The entry is dropped when the count reaches exactly zero.
				if ((items[key].goodsCount -= count) == 0)
				{
					items.Remove(key);
				}
				break;
			case 3:
			case 4:
				if (isToWareHouse)
				{
					if (items.ContainsKey(key))
					{
						items.Remove(key);
					}
				}
				// Thrown away (or sold), gear goes; otherwise only gear that is used up (lights, oxygen) is taken.
				else if (items.ContainsKey(key) && (isThrow || Convert.ToBoolean(DataGenerateManager<EquipTableGenerate>.GetData(key.Split('_')[0]).m_IsUseUp)))
				{
					items[key].goodsCount--;
					if (items[key].goodsCount <= 0)
					{
						items.Remove(key);
					}
				}
				break;
			}
			InitBackpackData();
			GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
			if ((bool)GameManager.Instance.MainUiWindow)
			{
				GameManager.Instance.MainUiWindow.InitBuildItem();
			}
		}
		return flag;
	}

	/// <summary>
	/// Returns the index of the last BoxItems entry with this goodsId, or -1 if there is none.
	/// </summary>
	private int isContainkey(string key)
	{
		int result = -1;
		for (int i = 0; i < GameManager.Instance.boxData.BoxItems.Count; i++)
		{
			if (key == GameManager.Instance.boxData.BoxItems[i].goodsId)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Codes 1–7 select a PlayerData field, and any other code changes nothing. Codes 5 and 6 scale
	/// by basis points: 500 multiplies ATK by 1.05 and -500 divides by 1.05, so applying and then
	/// reverting the same value restores the original.
	/// </summary>
	public void AddPerproty(string type, int value)
	{
		Debug.Log(type + "  " + value);
		switch (type)
		{
		case "1":
			GameManager.Instance.PlayerData.HungerValue += value;
			break;
		case "2":
			GameManager.Instance.PlayerData.Immunity += value;
			break;
		case "3":
			GameManager.Instance.PlayerData.ATK += value;
			Debug.Log(3 + " " + GameManager.Instance.PlayerData.ATK);
			break;
		case "4":
			GameManager.Instance.PlayerData.DEF += value;
			break;
		case "5":
			if (value > 0)
			{
				GameManager.Instance.PlayerData.ATK *= 1f + (float)value / 10000f;
			}
			else if (value < 0)
			{
				GameManager.Instance.PlayerData.ATK /= 1f + (float)Math.Abs(value) / 10000f;
			}
			Debug.Log(5 + " " + GameManager.Instance.PlayerData.ATK);
			break;
		case "6":
			if (value > 0)
			{
				GameManager.Instance.PlayerData.DEF *= 1f + (float)value / 10000f;
			}
			else if (value < 0)
			{
				GameManager.Instance.PlayerData.DEF /= 1f + (float)Math.Abs(value) / 10000f;
			}
			break;
		case "7":
			GameManager.Instance.PlayerData.HP += value;
			// An HP change always sends RefreshHP with DiedCause.Trap.
			GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Trap);
			break;
		case "109":
			Debug.Log("还没写");
			break;
		}
	}

	/// <summary>
	/// Reverts base stats in reverse order of how UseItem added them. The current weapon or
	/// equipment is reset to an empty GoodItem rather than left null, because UseItem reads its
	/// goodsId.
	/// </summary>
	public void CancleItem(string id)
	{
		if (items.ContainsKey(id))
		{
			ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
			string[] array = data.m_UseType.Split('|');
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				if (text == "401" || text == "402" || text == "403")
				{
					EquipTableGenerate data2 = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
					if (data2.m_BaseType.Length != 0)
					{
						for (int j = 0; j < data2.m_BaseType.Length; j++)
						{
							AddPerproty(data2.m_BaseType[data2.m_BaseType.Length - 1 - j], -int.Parse(data2.m_BaseNum[data2.m_BaseType.Length - 1 - j]));
						}
					}
				}
			}
			items[id].useType = false;
			if (items[id].goodsType == 3)
			{
				GameManager.Instance.PlayerData.CurWeaponItem = null;
				GameManager.Instance.PlayerData.CurWeaponItem = new GoodItem();
				GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
			}
			else if (items[id].goodsType == 4)
			{
				GameManager.Instance.PlayerData.CurEquipItem = null;
				GameManager.Instance.PlayerData.CurEquipItem = new GoodItem();
				GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
			}
			InitBackpackData();
			GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
		}
	}

	/// <summary>
	/// The warehouse is always told type 1. The backpack count drops only if the warehouse accepted
	/// the item.
	/// </summary>
	public void MovedToWarehouse(string id, int num)
	{
		if (items.ContainsKey(id) && GameManager.Instance.WarehouseData.AddItem(id, 1, num, items[id]))
		{
			GoodItem goodItem = items[id];
			if ((goodItem.goodsCount -= num) <= 0)
			{
				items.Remove(id);
			}
			InitBackpackData();
			GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
		}
	}

	/// <summary>
	/// Filters itemList, so the result reflects the state as of the last InitBackpackData.
	/// </summary>
	public List<GoodItem> GetItemListByType(int type)
	{
		List<GoodItem> list = new List<GoodItem>();
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].goodsType == type)
			{
				list.Add(itemList[i]);
			}
		}
		return list;
	}

	public int AllChequerCount
	{
		get
		{
			return allChequerCount;
		}
		set
		{
			allChequerCount = value;
		}
	}

	public int SelfChequerCount => selfChequerCount;

	/// <summary>
	/// Splits each entry into full stacks of m_StackMax plus a remainder, then sorts by goodsType
	/// and then itemType, both ascending. Example: count 25 with stack size 10 gives slots of 10,
	/// 10 and 5, and adds 25 to selfChequerCount.
	/// </summary>
	public void InitBackpackData()
	{
		itemList.Clear();
		selfChequerCount = 0;
		string[] rank = new string[2]
		{
			"goodsType",
			"itemType"
		};
		bool[] ascending = new bool[2]
		{
			true,
			true
		};
		foreach (KeyValuePair<string, GoodItem> item in Items())
		{
			int m_StackMax = DataGenerateManager<ItemTableGenerate>.GetData(item.Key.Split('_')[0]).m_StackMax;
			int goodsCount = item.Value.goodsCount;
			for (int i = 0; i < goodsCount / m_StackMax; i++)
			{
				GoodItem goodItem = new GoodItem();
				goodItem.goodsId = item.Value.goodsId;
				goodItem.goodsType = item.Value.goodsType;
				goodItem.goodsCount = m_StackMax;
				goodItem.useType = item.Value.useType;
				goodItem.itemType = item.Value.itemType;
				goodItem.persistence = item.Value.persistence;
				goodItem.persistenceTime = item.Value.persistenceTime;
				goodItem.persistenceReduce = item.Value.persistenceReduce;
				goodItem.time = item.Value.time;
				itemList.Add(goodItem);
			}
			if (goodsCount % m_StackMax != 0)
			{
				GoodItem goodItem2 = new GoodItem();
				goodItem2.goodsType = item.Value.goodsType;
				goodItem2.goodsId = item.Value.goodsId;
				goodItem2.goodsCount = goodsCount % m_StackMax;
				goodItem2.useType = item.Value.useType;
				goodItem2.itemType = item.Value.itemType;
				goodItem2.persistence = item.Value.persistence;
				goodItem2.persistenceTime = item.Value.persistenceTime;
				goodItem2.persistenceReduce = item.Value.persistenceReduce;
				goodItem2.time = item.Value.time;
				itemList.Add(goodItem2);
			}
			selfChequerCount += goodsCount;
		}
		itemList = Utils.MultySortByFields(itemList, rank, ascending);
	}

	/// <summary>
	/// Full means the unit count has reached capacity, not that slots are used up.
	/// </summary>
	public bool GetItemIsFull()
	{
		return SelfChequerCount >= AllChequerCount;
	}

	/// <summary>
	/// Light candidates are the three light ids, and items with m_IsUseUp 0 qualify only while
	/// their time is not 0. A new current light is chosen only when total light time remains and
	/// the current one has run out. The sort uses the six characters after the first three of
	/// goodsId, lowest first.
	/// </summary>
	public void UseLight()
	{
		List<GoodItem> list = new List<GoodItem>();
		foreach (KeyValuePair<string, GoodItem> item in items)
		{
			string text = item.Value.goodsId.Split('_')[0];
			if (!(text == "Amg303010") && !(text == "Amg303011") && !(text == "Amg303012"))
			{
				continue;
			}
			if (DataGenerateManager<EquipTableGenerate>.GetData(text).m_IsUseUp == 0)
			{
				if (item.Value.time != 0)
				{
					list.Add(item.Value);
				}
			}
			else
			{
				list.Add(item.Value);
			}
		}
		if (list.Count > 0 && GameManager.Instance.PlayerData.LightTime > 0 && GameManager.Instance.PlayerData.curLightTime <= 0)
		{
			list.Sort((GoodItem a, GoodItem b) => int.Parse(a.goodsId.Substring(3, 6)) - int.Parse(b.goodsId.Substring(3, 6)));
			GameManager.Instance.PlayerData.CurLightUUID = list[0].goodsId;
			GameManager.Instance.PlayerData.curLightTime = list[0].time;
		}
	}

	/// <summary>
	/// For the current light, the remaining curLightTime is subtracted and the current slot is
	/// cleared. Any other light subtracts its stored time.
	/// </summary>
	public void RemoveLight(GoodItem item)
	{
		if (item.goodsId.Split('_')[0] == "Amg303010" || item.goodsId.Split('_')[0] == "Amg303011" || item.goodsId.Split('_')[0] == "Amg303012")
		{
			if (item.goodsId == GameManager.Instance.PlayerData.CurLightUUID)
			{
				GameManager.Instance.PlayerData.LightTime -= GameManager.Instance.PlayerData.curLightTime;
				GameManager.Instance.PlayerData.CurLightUUID = "";
				GameManager.Instance.PlayerData.curLightTime = 0;
			}
			else
			{
				GameManager.Instance.PlayerData.LightTime -= item.time;
			}
			GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
		}
	}

	/// <summary>
	/// The sign of count sets the direction. It adds or subtracts the item's time, or curLightTime
	/// for the active light. On removal, the active light's remaining time is written back into the
	/// item and the active slot is cleared.
	/// </summary>
	private void Light(string key, int count)
	{
		ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]);
		if (!(key.Split('_')[0] == "Amg303010") && !(key.Split('_')[0] == "Amg303011") && !(key.Split('_')[0] == "Amg303012"))
		{
			return;
		}
		if (items.ContainsKey(key))
		{
			if (GameManager.Instance.PlayerData.CurLightUUID != null && key == GameManager.Instance.PlayerData.CurLightUUID)
			{
				GameManager.Instance.PlayerData.LightTime += GameManager.Instance.PlayerData.curLightTime * count;
			}
			else
			{
				GameManager.Instance.PlayerData.LightTime += items[key].time * count;
			}
		}
		if (count < 0)
		{
			if (GameManager.Instance.PlayerData.CurLightUUID != null && items.ContainsKey(GameManager.Instance.PlayerData.CurLightUUID) && key == GameManager.Instance.PlayerData.CurLightUUID)
			{
				items[GameManager.Instance.PlayerData.CurLightUUID].time = GameManager.Instance.PlayerData.curLightTime;
				GameManager.Instance.PlayerData.CurLightUUID = "";
				GameManager.Instance.PlayerData.curLightTime = 0;
			}
			// Once no light time is left, the current light is cleared as well.
			if (GameManager.Instance.PlayerData.LightTime <= 0 && GameManager.Instance.PlayerData.curLightTime >= 0)
			{
				GameManager.Instance.PlayerData.CurLightUUID = "";
				GameManager.Instance.PlayerData.curLightTime = 0;
			}
		}
		GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
	}

	/// <summary>
	/// Returns true only when it sets a new current oxygen item, which needs capacity above 0 and
	/// CurO2 at or below 0. With no candidates it clears CurO2UUID and returns false. Otherwise the
	/// current item stays.
	/// </summary>
	public bool UseO2()
	{
		bool result = false;
		List<GoodItem> list = new List<GoodItem>();
		foreach (KeyValuePair<string, GoodItem> item in items)
		{
			string m_key = item.Value.goodsId.Split('_')[0];
			if (m_key == "Amg303007" || m_key == "Amg303008" || m_key == "Amg303009" || m_key == "Amg303000")
			{
				if (DataGenerateManager<EquipTableGenerate>.GetData(m_key).m_IsUseUp == 0)
				{
					if (item.Value.time != 0)
					{
						list.Add(item.Value);
					}
				}
				else
				{
					list.Add(item.Value);
				}
			}
		}
		// Candidates are sorted by the same six-character slice of goodsId used in UseLight.
		list.Sort((GoodItem a, GoodItem b) => int.Parse(a.goodsId.Substring(3, 6)) - int.Parse(b.goodsId.Substring(3, 6)));
		if (list.Count > 0 && GameManager.Instance.PlayerData.MaxHavO2 > 0 && GameManager.Instance.PlayerData.CurO2 <= 0)
		{
			DataGenerateManager<ItemTableGenerate>.GetData(list[0].goodsId.Split('_')[0]);
			GameManager.Instance.PlayerData.CurO2UUID = list[0].goodsId;
			GameManager.Instance.PlayerData.CurO2 = list[0].time;
			result = true;
		}
		else if (list.Count <= 0)
		{
			result = false;
			GameManager.Instance.PlayerData.CurO2UUID = null;
			Debug.Log((object)"没有氧气道具");
		}
		return result;
	}

	/// <summary>
	/// Adding raises MaxHavO2 by m_UseNum and O2 by the item's time, then starts drawing if no tank
	/// is active. Removing the active tank saves CurO2 back into it, takes it out if it is thrown
	/// or m_IsUseUp is 1, subtracts CurO2 from O2, and picks the next tank.
	/// </summary>
	private void O2(string key, int count, bool isThrow = false)
	{
		ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]);
		if (!(key.Split('_')[0] == "Amg303000") && !(key.Split('_')[0] == "Amg303007") && !(key.Split('_')[0] == "Amg303008") && !(key.Split('_')[0] == "Amg303009"))
		{
			return;
		}
		if (items.ContainsKey(key))
		{
			if (count > 0)
			{
				if (items.ContainsKey(key))
				{
					GoodItem goodItem = items[key];
					GameManager.Instance.PlayerData.MaxHavO2 += int.Parse(data.m_UseNum);
					GameManager.Instance.PlayerData.O2 += goodItem.time;
				}
				if (GameManager.Instance.PlayerData.CurO2 <= 0)
				{
					UseO2();
				}
			}
			if (count < 0)
			{
				if (GameManager.Instance.PlayerData.CurO2UUID == key && items.ContainsKey(GameManager.Instance.PlayerData.CurO2UUID))
				{
					items[GameManager.Instance.PlayerData.CurO2UUID].time = GameManager.Instance.PlayerData.CurO2;
					if (isThrow)
					{
						GameManager.Instance.PlayerData.MaxHavO2 -= int.Parse(data.m_UseNum);
						items.Remove(GameManager.Instance.PlayerData.CurO2UUID);
					}
					else if (DataGenerateManager<EquipTableGenerate>.GetData(key.Split('_')[0]).m_IsUseUp == 1)
					{
						items.Remove(GameManager.Instance.PlayerData.CurO2UUID);
					}
					GameManager.Instance.PlayerData.O2 -= GameManager.Instance.PlayerData.CurO2;
					GameManager.Instance.PlayerData.CurO2 = 0;
					InitBackpackData();
					GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
					if ((bool)GameManager.Instance.MainUiWindow)
					{
						GameManager.Instance.MainUiWindow.InitBuildItem();
					}
					UseO2();
				}
				else if (items.ContainsKey(key))
				{
					GoodItem goodItem2 = items[key];
					if (isThrow)
					{
						GameManager.Instance.PlayerData.MaxHavO2 -= int.Parse(data.m_UseNum);
					}
					GameManager.Instance.PlayerData.O2 -= goodItem2.time;
				}
			}
		}
		GlobalEvent.DispatchEvent(UIEventType.RefreshO2);
	}

	/// <summary>
	/// Matches by base id and returns the first hit in enumeration order, or null if there is none.
	/// </summary>
	public GoodItem GetItem(string id)
	{
		GoodItem result = null;
		foreach (KeyValuePair<string, GoodItem> item in items)
		{
			if (item.Value.goodsId.Split('_')[0] == id)
			{
				result = item.Value;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Adds up every entry sharing the base id. Example: two separate gear entries of one id each
	/// hold 1, giving 2.
	/// </summary>
	public int GetItemCount(string id)
	{
		int num = 0;
		foreach (KeyValuePair<string, GoodItem> item in items)
		{
			if (item.Value.goodsId.Split('_')[0] == id)
			{
				num += item.Value.goodsCount;
			}
		}
		return num;
	}

	/// <summary>
	/// Replaces an existing entry only, and does not rebuild itemList.
	/// </summary>
	public void UpdateValue(GoodItem Item)
	{
		if (items.ContainsKey(Item.goodsId))
		{
			items[Item.goodsId] = Item;
		}
	}

	/// <summary>
	/// Grows capacity by the Con0049 step up to the Con0050 limit. Example: with step 5 and limit
	/// 30, 20 becomes 25, while 28 would reach 33, which is not below 30, so it is set to 30. The
	/// new value is not saved here.
	/// </summary>
	public void AddBackPackCount()
	{
		if (AllChequerCount + int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0049").m_Note) < int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0050").m_Note))
		{
			AllChequerCount += int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0049").m_Note);
		}
		else
		{
			AllChequerCount = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0050").m_Note);
		}
		GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackNum);
	}

	/// <summary>
	/// Only drop type 3 is rolled. Random.Range(0, 10000) gives 0–9999, and the entry passes when
	/// the roll is at most m_DropPro[i]; a value of 2500 passes on 2501 of 10000 outcomes.
	/// </summary>
	public void DropByID(string dropID)
	{
		DropTableGenerate data = DataGenerateManager<DropTableGenerate>.GetData(dropID);
		if (data.m_DropType != 3)
		{
			return;
		}
		for (int i = 0; i < data.m_DropPro.Length; i++)
		{
			if (UnityEngine.Random.Range(0, 10000) > data.m_DropPro[i])
			{
				continue;
			}
			DropTableGenerate data2 = DataGenerateManager<DropTableGenerate>.GetData(data.m_DropItem[i]);
			if (data2.m_DropType == 1)
			{
				// Only sub-entries of type 1 spawn anything. A weighted pick selects the item, and
				// its count comes from a "min_max" string. Integer Random.Range excludes max, so
				// "1_4" gives 1 to 3.
				int index = Utils.RandomItemByWeight(data2.m_DropPro.ToList());
				string text = data2.m_DropItem[index];
				int num = UnityEngine.Random.Range(int.Parse(data2.m_DropNum[index].Split('_')[0]), int.Parse(data2.m_DropNum[index].Split('_')[1]));
				if (GameManager.Instance.isHalloween)
				{
					num *= 2;
				}
				// The drop is created in the world near rubbishObj, with 3f passed to GetItemPos,
				// and is not added to the backpack here.
				GameManager.Instance.CreateItem(text, Utils.GetItemPos(GameManager.Instance.rubbishObj.transform.position, 3f), num);
			}
		}
	}
}
