/*
 * Drives an equipment screen with two parts: tab buttons that list manual-table entries in a pool
 * of ResItem views, and a Spine character preview that is redressed to match clickWeaponId and
 * clickEquipId. Start loads the button atlas, sets the "default" skin, caches the animation state
 * and opens tab 0. Callers set the two id strings and then call RefreshWeapon. It runs
 * ChangeWeapon, then a set of per-part Change methods chosen by the equipment's m_ResourcePath.
 * ChangeUpArm re-runs the hand logic in ChangeColdWeapon, which ends by queueing an idle
 * animation. Every part swap clones the slot's current attachment onto a new sprite, writes the
 * clone into the active skin under the old name, and re-selects it on the slot.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class EquipCon : MonoBehaviour
{
	/// <summary>
	/// Unity calls this before the first frame, so BtnAtlas and SpineAnimationState are not set
	/// until it has run; OnBtnClick or RefreshWeapon calls made before that find them unset.
	/// </summary>
	private void Start()
	{
		this.BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
		SkeletonAnimation skeletonAnimation = this.SkeletonAnimation;
		// Every swap below writes into skeleton.Skin, so a skin must be active before any Change
		// method runs.
		skeletonAnimation.Skeleton.SetSkin("default");
		this.SpineAnimationState = this.SkeletonAnimation.state;
		// Opens the first tab, which also fills the item list for subtype 1.
		this.OnBtnClick(0);
	}

	/// <summary>
	/// Stores the owning window for OnDisable and for each ResItem. Items set up before this call
	/// keep whatever BaseWindow held then, until the next OnBtnClick re-initialises them.
	/// </summary>
	public void InitWindow(UIWindowBase uIWindow)
	{
		this.BaseWindow = uIWindow;
	}

	/// <summary>
	/// Highlights tab `index` and refreshes the list for it. Button 0 is labelled with the first
	/// localized string and every other button with the second. An index outside btnList leaves all
	/// buttons unhighlighted and does not reload the list.
	/// </summary>
	public void OnBtnClick(int index)
	{
		string languageByString = GameManager.Instance.GetLanguageByString("EquipCon_10001");
		string languageByString2 = GameManager.Instance.GetLanguageByString("EquipCon_10002");
		GameManager.Instance.ClickButtonSFX();
		for (int i = 0; i < this.btnList.Count; i++)
		{
			if (index == i)
			{
				// Each button's first child must carry a Text component. The selected and
				// unselected branches write the same label and differ only in the sprite and the
				// list reload.
				this.btnList[i].transform.GetChild(0).GetComponent<Text>().text = string.Format("<color=#6D5200>{0}</color>", (i == 0) ? languageByString : languageByString2);
				this.btnList[i].GetComponent<Image>().sprite = this.BtnAtlas.GetSprite("IHbu1");
				this.InitItem(index);
			}
			else
			{
				this.btnList[i].GetComponent<Image>().sprite = this.BtnAtlas.GetSprite("IHbu2");
				this.btnList[i].transform.GetChild(0).GetComponent<Text>().text = string.Format("<color=#6D5200>{0}</color>", (i == 0) ? languageByString : languageByString2);
			}
		}
	}

	/// <summary>
	/// Rebuilds the list for tab `index` by reusing pooled ResItem views. Tab 0 matches m_Subtype
	/// 1, tab 1 matches m_Subtype 2, and only manual rows with m_Type 3 are taken.
	/// </summary>
	private void InitItem(int index)
	{
		this.manualList.Clear();
		for (int i = 0; i < this.resList.Count; i++)
		{
			// All pooled views are hidden first, so views beyond the new entry count stay hidden.
			// For example, with 5 pooled views and 3 entries, views 3 and 4 remain inactive.
			this.resList[i].gameObject.SetActive(false);
		}
		foreach (KeyValuePair<string, ManualTableGenerate> keyValuePair in DataGenerateManager<ManualTableGenerate>.GetAllData())
		{
			if (keyValuePair.Value.m_Type == 3 && index + 1 == keyValuePair.Value.m_Subtype)
			{
				this.manualList.Add(keyValuePair.Value);
			}
		}
		// Orders entries by m_Sort ascending, so the view index j follows the table's sort order.
		this.manualList.Sort((ManualTableGenerate a, ManualTableGenerate b) => a.m_Sort - b.m_Sort);
		for (int j = 0; j < this.manualList.Count; j++)
		{
			ManualTableGenerate manualTableGenerate = this.manualList[j];
			// The pool only grows. With 5 pooled views and 7 entries, views 0–4 are re-initialised
			// and two new views are created and appended for j = 5 and 6.
			if (j + 1 > this.resList.Count)
			{
				GameObject gameObject = GameObjectManager.CreateGameObject(this.prefab, this.parent);
				// Resets the scale of the new instance to 1 after it is placed under `parent`.
				gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
				ResItem component = gameObject.GetComponent<ResItem>();
				component.InitItem(manualTableGenerate, (ManualType)manualTableGenerate.m_Type, base.gameObject, this.BaseWindow, this);
				this.resList.Add(component);
			}
			else
			{
				// Reused views were deactivated above, so they must be re-activated before being
				// re-initialised with the new entry.
				this.resList[j].gameObject.SetActive(true);
				this.resList[j].InitItem(manualTableGenerate, (ManualType)manualTableGenerate.m_Type, base.gameObject, this.BaseWindow, this);
			}
		}
	}

	/// <summary>
	/// Hides the shared tip panels when this view is switched off. The window panels are looked up
	/// by name only when InitWindow has supplied a window; Tips is hidden unconditionally.
	/// </summary>
	private void OnDisable()
	{
		if (this.BaseWindow != null)
		{
			this.BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
			this.BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
		}
		this.Tips.gameObject.SetActive(false);
	}

	/// <summary>
	/// Redresses the preview from clickWeaponId and clickEquipId. The weapon is applied first, and
	/// the equipment's m_ResourcePath ("1" to "11") then chooses which body parts take
	/// equipment-specific sprites. ChangeMain is true in every matched case.
	/// </summary>
	public void RefreshWeapon(object[] args = null)
	{
		this.ChangeWeapon();
		// Only the empty string counts as "no equipment"; any other value is looked up in the
		// equip table.
		if (this.clickEquipId != "")
		{
			EquipTableGenerate data = DataGenerateManager<EquipTableGenerate>.GetData(this.clickEquipId);
			// Each branch calls ChangeUpArm, which re-runs ChangeColdWeapon and therefore
			// re-queues an idle animation. A path value outside "1" to "11" matches no branch, so
			// only ChangeWeapon's result is applied.
			if (data.m_ResourcePath == "1")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(false);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "2")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(false);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(true);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "3")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(true);
				this.ChangeFoot(true);
				this.ChangeHand(true);
				this.ChangeLeg(true);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "4")
			{
				this.ChangeUpArm(false);
				this.ChangeArm(false);
				this.ChangeHead(false);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "5")
			{
				this.ChangeUpArm(false);
				this.ChangeArm(false);
				this.ChangeHead(true);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "6")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(true);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "7")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(false);
				this.ChangeHead(false);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "8")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(false);
				this.ChangeHead(false);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "9")
			{
				this.ChangeUpArm(false);
				this.ChangeArm(false);
				this.ChangeHead(true);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(false);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "10")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(false);
				this.ChangeFoot(true);
				this.ChangeHand(true);
				this.ChangeLeg(true);
				this.ChangeMain(true);
				return;
			}
			if (data.m_ResourcePath == "11")
			{
				this.ChangeUpArm(true);
				this.ChangeArm(true);
				this.ChangeHead(true);
				this.ChangeFoot(false);
				this.ChangeHand(false);
				this.ChangeLeg(true);
				this.ChangeMain(true);
				return;
			}
		}
		else
		{
			// With no equipment, every part goes back to its default sprite. ChangeUpArm(false)
			// here still re-runs the hand logic for the current weapon.
			this.ChangeMain(false);
			this.ChangeUpArm(false);
			this.ChangeArm(false);
			this.ChangeHead(false);
			this.ChangeFoot(false);
			this.ChangeHand(false);
			this.ChangeLeg(false);
		}
	}

	/// <summary>
	/// Applies the weapon to the "shou 1-1" slot. Weapons of m_EquipType 11, and the no-weapon
	/// case, go through ChangeColdWeapon instead. The direct path uses the weapon's m_ResourcePath
	/// as the sprite name and queues no animation.
	/// </summary>
	private void ChangeWeapon()
	{
		if (this.clickWeaponId != "")
		{
			EquipTableGenerate data = DataGenerateManager<EquipTableGenerate>.GetData(this.clickWeaponId);
			if (data.m_EquipType == 11)
			{
				this.ChangeColdWeapon();
				return;
			}
			string name = "shou 1-1";
			Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
			if (slot == null)
			{
				Debug.Log("未找到Slot");
				return;
			}
			Debug.Log("找到Slot");
			int index = slot.Data.Index;
			// The current attachment is used as the template, so the clone keeps its mesh or
			// region shape and only the texture region changes.
			Attachment attachment = slot.Attachment;
			Sprite renderedSprite = ResourceManager.Load<Sprite>(data.m_ResourcePath);
			// Remaps the template onto the sprite using the primary material of the skeleton's
			// first atlas asset. The three flags are passed to AttachmentTools' premultiply-alpha,
			// linked-mesh clone and original-region-size options.
			Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			// Replaces the skin entry at this slot index under the old attachment name, so lookups
			// by that name now return the clone.
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
			// Makes the slot show the entry just stored. Updating the skin alone does not change
			// what the slot currently displays.
			this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
			return;
		}
		else
		{
			this.ChangeColdWeapon();
		}
	}

	/// <summary>
	/// Chooses which of the three hand slots shows a sprite, based on the weapon and equipment
	/// rows. With no weapon and no equipment, all three are reset. With equipment only, the equip
	/// hand takes it. With any weapon, the equip hand is reset, and the weapon type decides between
	/// the cool hand (type 11) and the heat hand. It always finishes with ChangeAnim.
	/// </summary>
	private void ChangeColdWeapon()
	{
		EquipTableGenerate weaponTable = null;
		EquipTableGenerate equipTable = null;
		if (this.clickWeaponId != "")
		{
			weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(this.clickWeaponId);
		}
		else
		{
			weaponTable = null;
		}
		if (this.clickEquipId != "")
		{
			equipTable = DataGenerateManager<EquipTableGenerate>.GetData(this.clickEquipId);
		}
		else
		{
			equipTable = null;
		}
		// Exactly one of the three hand methods receives true in each of the last two cases, and
		// none in the first.
		if (weaponTable == null && equipTable == null)
		{
			this.ChangeEquipHand(false, weaponTable, equipTable);
			this.ChangeCoolHand(false, weaponTable, equipTable);
			this.ChangeHeatHand(false, weaponTable, equipTable);
		}
		else if (weaponTable == null && equipTable != null)
		{
			this.ChangeEquipHand(true, weaponTable, equipTable);
			this.ChangeCoolHand(false, weaponTable, equipTable);
			this.ChangeHeatHand(false, weaponTable, equipTable);
		}
		else
		{
			this.ChangeEquipHand(false, weaponTable, equipTable);
			// weaponTable is non-null here, because the two earlier branches cover every case
			// where it is null.
			if (weaponTable.m_EquipType == 11)
			{
				this.ChangeCoolHand(true, weaponTable, equipTable);
				this.ChangeHeatHand(false, weaponTable, equipTable);
			}
			else
			{
				this.ChangeCoolHand(false, weaponTable, equipTable);
				this.ChangeHeatHand(true, weaponTable, equipTable);
			}
		}
		// Runs on every call, including the reset case, so each call queues one more looping idle
		// entry on track 0.
		this.ChangeAnim();
	}

	/// <summary>
	/// Picks the looping idle after the current entry on track 0. No weapon or an m_EquipType 11
	/// weapon uses "PLAYER_Idle5"; any other weapon uses "PLAYER_Combat Idle". AddAnimation queues
	/// the entry with zero delay rather than cutting the current one.
	/// </summary>
	private void ChangeAnim()
	{
		if (this.clickWeaponId != "")
		{
			if (DataGenerateManager<EquipTableGenerate>.GetData(this.clickWeaponId).m_EquipType == 11)
			{
				this.SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0f);
				return;
			}
			this.SpineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 0f);
			return;
		}
		else
		{
			this.SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0f);
		}
	}

	/// <summary>
	/// Sets the "shou 2a-1" slot. ChangeColdWeapon passes true only when there is equipment and no
	/// weapon. With false, the slot takes its default sprite when there is no weapon, or
	/// "Share_BG1" when there is one.
	/// </summary>
	private void ChangeEquipHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
	{
		string name = "shou 2a-1";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index = slot.Data.Index;
		Attachment attachment = slot.Attachment;
		Sprite renderedSprite = null;
		if (isChange)
		{
			if (weaponTable == null && equipTable != null)
			{
				// These three equipment keys use the plain default hand sprite. Any other key uses
				// its own sprite, named as "{m_key}shou 2a-1".
				if (equipTable.m_key == "Amg302014" || equipTable.m_key == "Amg302022" || equipTable.m_key == "Amg302009")
				{
					renderedSprite = ResourceManager.Load<Sprite>("shou 2a-1");
				}
				else
				{
					renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}shou 2a-1", equipTable.m_key));
				}
			}
		}
		else if (weaponTable == null)
		{
			renderedSprite = ResourceManager.Load<Sprite>("shou 2a-1");
		}
		else
		{
			renderedSprite = ResourceManager.Load<Sprite>("Share_BG1");
		}
		Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
		this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
	}

	/// <summary>
	/// Sets the "shou 2a-2" slot for m_EquipType 11 weapons, and shows "Share_BG1" otherwise.
	/// Callers pass true only when weaponTable is non-null, which the m_ResourcePath and m_key
	/// reads below rely on.
	/// </summary>
	private void ChangeCoolHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
	{
		string name = "shou 2a-2";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index = slot.Data.Index;
		Attachment attachment = slot.Attachment;
		Sprite renderedSprite;
		if (isChange)
		{
			// With no equipment, or with equipment whose m_ResourcePath is one of these five
			// values, the weapon's own sprite is used. Otherwise the sprite is named after the
			// equipment id.
			if (equipTable == null || equipTable.m_ResourcePath == "9" || equipTable.m_ResourcePath == "22" || equipTable.m_ResourcePath == "14" || equipTable.m_ResourcePath == "4" || equipTable.m_ResourcePath == "5")
			{
				renderedSprite = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
			}
			else if (weaponTable.m_key == "Amg301001")
			{
				// The sprite name combines the equipment id with a suffix: " 2" for weapon key
				// "Amg301001" and " 1" for any other type-11 weapon. For an id "E", these give "E
				// 2" or "E 1".
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0} 2", this.clickEquipId));
			}
			else
			{
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0} 1", this.clickEquipId));
			}
		}
		else
		{
			renderedSprite = ResourceManager.Load<Sprite>("Share_BG1");
		}
		Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
		this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
	}

	/// <summary>
	/// Sets the "shou 1-1" slot, which ChangeWeapon also writes directly. With true, it shows the
	/// weapon's m_ResourcePath sprite; otherwise it shows "Share_BG1". It is called with true only
	/// for a weapon that is not type 11.
	/// </summary>
	private void ChangeHeatHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
	{
		string name = "shou 1-1";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index = slot.Data.Index;
		Attachment attachment = slot.Attachment;
		Sprite renderedSprite;
		if (isChange)
		{
			renderedSprite = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
		}
		else
		{
			renderedSprite = ResourceManager.Load<Sprite>("Share_BG1");
		}
		Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
		this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
	}

	/// <summary>
	/// Swaps the torso slot "qugan". For an equipment id "E", the changed sprite is "Equgan", and
	/// the reset sprite is the bare slot name. The head, arm and leg methods below use the same
	/// "{clickEquipId}{slot name}" convention.
	/// </summary>
	private void ChangeMain(bool isChange)
	{
		string name = "qugan";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index = slot.Data.Index;
		Attachment attachment = slot.Attachment;
		Sprite renderedSprite;
		if (isChange)
		{
			renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}qugan", this.clickEquipId));
		}
		else
		{
			renderedSprite = ResourceManager.Load<Sprite>("qugan");
		}
		Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
		this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
	}

	private void ChangeHand(bool isChange)
	{
	}

	/// <summary>
	/// Swaps the "shou 1a-1", "shoubi 1-2" and "shoubi 2-2" slots. A missing slot is logged and
	/// skipped rather than ending the method, so the remaining slots are still processed.
	/// </summary>
	private void ChangeUpArm(bool isChange)
	{
		string name = "shou 1a-1";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index = slot.Data.Index;
			Attachment attachment = slot.Attachment;
			Sprite renderedSprite;
			if (isChange)
			{
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}shou 1a-1", this.clickEquipId));
			}
			else
			{
				renderedSprite = ResourceManager.Load<Sprite>("shou 1a-1");
			}
			Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
			this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
		}
		string name2 = "shoubi 1-2";
		Slot slot2 = this.SkeletonAnimation.skeleton.FindSlot(name2);
		if (slot2 == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index2 = slot2.Data.Index;
			Attachment attachment2 = slot2.Attachment;
			Sprite renderedSprite2;
			if (isChange)
			{
				renderedSprite2 = ResourceManager.Load<Sprite>(string.Format("{0}shoubi 1-2", this.clickEquipId));
			}
			else
			{
				renderedSprite2 = ResourceManager.Load<Sprite>("shoubi 1-2");
			}
			Attachment remappedClone2 = attachment2.GetRemappedClone(renderedSprite2, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, remappedClone2);
			this.SkeletonAnimation.skeleton.SetAttachment(name2, attachment2.Name);
		}
		string name3 = "shoubi 2-2";
		Slot slot3 = this.SkeletonAnimation.skeleton.FindSlot(name3);
		if (slot3 == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index3 = slot3.Data.Index;
			Attachment attachment3 = slot3.Attachment;
			// This slot is changed only when it currently shows an attachment, because the clone
			// is made from that attachment.
			if (attachment3 != null)
			{
				Sprite renderedSprite3;
				if (isChange)
				{
					renderedSprite3 = ResourceManager.Load<Sprite>(string.Format("{0}shoubi 2-2", this.clickEquipId));
				}
				else
				{
					renderedSprite3 = ResourceManager.Load<Sprite>("shoubi 2-2");
				}
				Attachment remappedClone3 = attachment3.GetRemappedClone(renderedSprite3, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
				this.SkeletonAnimation.skeleton.Skin.SetAttachment(index3, attachment3.Name, remappedClone3);
				this.SkeletonAnimation.skeleton.SetAttachment(name3, attachment3.Name);
			}
		}
		// Re-applies the hand slots after the arm sprites change. This runs even when none of the
		// three slots were found, and it also queues an idle animation through ChangeAnim.
		this.ChangeColdWeapon();
	}

	/// <summary>
	/// Swaps "shoubi 2-1" and then "shoubi 1-1". A missing first slot is skipped, a missing second
	/// slot ends the method, and the second slot is changed only when it shows an attachment.
	/// </summary>
	private void ChangeArm(bool isChange)
	{
		string name = "shoubi 2-1";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index = slot.Data.Index;
			Attachment attachment = slot.Attachment;
			Sprite renderedSprite;
			if (isChange)
			{
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}shoubi 2-1", this.clickEquipId));
			}
			else
			{
				renderedSprite = ResourceManager.Load<Sprite>("shoubi 2-1");
			}
			Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
			this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
		}
		string name2 = "shoubi 1-1";
		Slot slot2 = this.SkeletonAnimation.skeleton.FindSlot(name2);
		if (slot2 == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index2 = slot2.Data.Index;
		Attachment attachment2 = slot2.Attachment;
		if (attachment2 != null)
		{
			Sprite renderedSprite2;
			if (isChange)
			{
				renderedSprite2 = ResourceManager.Load<Sprite>(string.Format("{0}shoubi 1-1", this.clickEquipId));
			}
			else
			{
				renderedSprite2 = ResourceManager.Load<Sprite>("shoubi 1-1");
			}
			Attachment remappedClone2 = attachment2.GetRemappedClone(renderedSprite2, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, remappedClone2);
			this.SkeletonAnimation.skeleton.SetAttachment(name2, attachment2.Name);
		}
	}

	/// <summary>
	/// Swaps the head slot "tou", using the equipment-prefixed sprite or the default one.
	/// </summary>
	private void ChangeHead(bool isChange)
	{
		string name = "tou";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index = slot.Data.Index;
		Attachment attachment = slot.Attachment;
		Sprite renderedSprite;
		if (isChange)
		{
			renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}tou", this.clickEquipId));
		}
		else
		{
			renderedSprite = ResourceManager.Load<Sprite>("tou");
		}
		Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
		this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
	}

	/// <summary>
	/// Swaps the two leg slots "tui 1-1" and "tui 2-1". A missing first slot is skipped; a missing
	/// second slot ends the method.
	/// </summary>
	private void ChangeLeg(bool isChange)
	{
		string name = "tui 1-1";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index = slot.Data.Index;
			Attachment attachment = slot.Attachment;
			Sprite renderedSprite;
			if (isChange)
			{
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}tui 1-1", this.clickEquipId));
			}
			else
			{
				renderedSprite = ResourceManager.Load<Sprite>("tui 1-1");
			}
			Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
			this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
		}
		string name2 = "tui 2-1";
		Slot slot2 = this.SkeletonAnimation.skeleton.FindSlot(name2);
		if (slot2 == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index2 = slot2.Data.Index;
		Attachment attachment2 = slot2.Attachment;
		Sprite renderedSprite2;
		if (isChange)
		{
			renderedSprite2 = ResourceManager.Load<Sprite>(string.Format("{0}tui 2-1", this.clickEquipId));
		}
		else
		{
			renderedSprite2 = ResourceManager.Load<Sprite>("tui 2-1");
		}
		Attachment remappedClone2 = attachment2.GetRemappedClone(renderedSprite2, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, remappedClone2);
		this.SkeletonAnimation.skeleton.SetAttachment(name2, attachment2.Name);
	}

	/// <summary>
	/// Swaps "tui 1-2" and "tui 2-2" in the same way as ChangeLeg.
	/// </summary>
	private void ChangeFoot(bool isChange)
	{
		string name = "tui 1-2";
		Slot slot = this.SkeletonAnimation.skeleton.FindSlot(name);
		if (slot == null)
		{
			Debug.Log("未找到Slot");
		}
		else
		{
			Debug.Log("找到Slot");
			int index = slot.Data.Index;
			Attachment attachment = slot.Attachment;
			Sprite renderedSprite;
			if (isChange)
			{
				renderedSprite = ResourceManager.Load<Sprite>(string.Format("{0}tui 1-2", this.clickEquipId));
			}
			else
			{
				renderedSprite = ResourceManager.Load<Sprite>("tui 1-2");
			}
			Attachment remappedClone = attachment.GetRemappedClone(renderedSprite, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
			this.SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, remappedClone);
			this.SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
		}
		string name2 = "tui 2-2";
		Slot slot2 = this.SkeletonAnimation.skeleton.FindSlot(name2);
		if (slot2 == null)
		{
			Debug.Log("未找到Slot");
			return;
		}
		Debug.Log("找到Slot");
		int index2 = slot2.Data.Index;
		Attachment attachment2 = slot2.Attachment;
		Sprite renderedSprite2;
		if (isChange)
		{
			renderedSprite2 = ResourceManager.Load<Sprite>(string.Format("{0}tui 2-2", this.clickEquipId));
		}
		else
		{
			renderedSprite2 = ResourceManager.Load<Sprite>("tui 2-2");
		}
		Attachment remappedClone2 = attachment2.GetRemappedClone(renderedSprite2, this.SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true, true, false);
		this.SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, remappedClone2);
		this.SkeletonAnimation.skeleton.SetAttachment(name2, attachment2.Name);
	}

	/// <summary>
	/// Tab buttons, where a button's position in the list is the index passed to OnBtnClick. Each
	/// button needs an Image, and a Text on its first child.
	/// </summary>
	public List<Button> btnList;

	public GameObject Tips;

	/// <summary>
	/// Scratch list that InitItem rebuilds on every call. It holds the filtered, sorted rows for
	/// the open tab.
	/// </summary>
	private List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();

	/// <summary>
	/// Template that is instantiated under `parent` whenever the pool holds fewer views than
	/// entries.
	/// </summary>
	public GameObject prefab;

	public GameObject parent;

	/// <summary>
	/// Holds the "IHbu1" (selected) and "IHbu2" (unselected) button sprites. It is loaded in Start.
	/// </summary>
	private SpriteAtlas BtnAtlas;

	/// <summary>
	/// Pool of list views that InitItem reuses in order. Views are added but never removed.
	/// </summary>
	private List<ResItem> resList = new List<ResItem>();

	/// <summary>
	/// Selected weapon row key, where the empty string means no weapon. It is read by ChangeWeapon,
	/// ChangeColdWeapon and ChangeAnim.
	/// </summary>
	public string clickWeaponId;

	/// <summary>
	/// Selected equipment row key, where the empty string means none. It also serves as the prefix
	/// of every equipment sprite name.
	/// </summary>
	public string clickEquipId;

	public UIWindowBase BaseWindow;

	/// <summary>
	/// Preview skeleton. Each swap reads its slots and active skin and the primary material of its
	/// first atlas asset.
	/// </summary>
	public SkeletonAnimation SkeletonAnimation;

	/// <summary>
	/// Replaced in Start with the skeleton's animation state; ChangeAnim queues idle animations on
	/// its track 0.
	/// </summary>
	public Spine.AnimationState SpineAnimationState;
}
