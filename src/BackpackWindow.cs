/*
 * Runs a backpack panel that lists the player's items by category tab, shows a quantity popup for
 * removing or moving one item, and dresses a Spine character in the currently equipped gear and
 * weapon. OnOpen loads the button atlas, subscribes to UI and guide events, fills the pooled item
 * list for the Base tab and rebuilds the character's slots. Switching tabs changes OldBtnType and
 * dispatches RefreshItemView, which this window handles itself by hiding every pooled entry and
 * re-initialising as many as the new category needs. Guide steps arrive through GlobalEvent and
 * highlight buttons or items, and ExitAnim removes every listener InitEvent added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;

/// <summary>
/// Window instance with a static back-reference set in Awake, so other code can reach the open
/// backpack through BackpackWindow.Instance. It keeps three groups of state: the pooled item views,
/// the selected tab, and the quantity popup values.
/// </summary>
public class BackpackWindow : UIWindowBase
{
    /// <summary>
    /// Sprite atlas holding the ON/OFF art for the tab and quantity buttons; loaded in OnOpen, so
    /// the click handlers need OnOpen to have run first.
    /// </summary>
    private SpriteAtlas BtnAtlas;

    /// <summary>
    /// Assigned from outside before ShowTips is called; ShowTips and OnClickConfirm read its
    /// Item.goodsId and goodsType, so it must not be null when the popup opens.
    /// </summary>
    public GoodsItem CurGoodsItem;          //选中的道具

    /// <summary>
    /// Read only by OnClickConfirm: true plays the click sound and passes isFromQuickBar as false
    /// to RemoveItem; false plays the sound table row and passes true.
    /// </summary>
    public bool IsMoveToWareHouse;          //是否是移动到仓库

    /// <summary>
    /// Kept within 1..NumMax by every quantity handler; ShowTips resets it to 1 each time the popup
    /// opens.
    /// </summary>
    private int CurrNum;         //当前选择数量

    /// <summary>
    /// Taken from the stored count of the selected item in ShowTips; a value of 1 makes every
    /// quantity button show its OFF art.
    /// </summary>
    private int NumMax;      //最大值
    /// <summary>
    /// Last window to run Awake; it is not cleared in this class when the window closes.
    /// </summary>
    public static BackpackWindow Instance;
    /// <summary>
    /// Pool of item views, filled by index in InitGoodsItem. Entries are never removed, only hidden
    /// and reused, so its count is the largest number of items any tab has shown since the window
    /// opened.
    /// </summary>
    private List<GoodsItem> ItemList = new List<GoodsItem>();

    /// <summary>
    /// Guide hint label; its parent object is shown or hidden together with the text in
    /// GuideBackpack.
    /// </summary>
    public Text TipsText;

    /// <summary>
    /// Overlay and pointer shown for guide steps Task00310 and Task00510 and hidden again in
    /// OnCloseClick before the dialogue window opens.
    /// </summary>
    public GameObject GuideBG;
    public GameObject Guide;
    /// <summary>
    /// Guide table row for the current step, filled from GuideBackpack's first argument or from
    /// NextGuide and OnCloseClick lookups.
    /// </summary>
    private ListGuildGenerate ListGuide;
    /// <summary>
    /// Shared guide progress object; NextGuide advances its CurGuideID/NextGuideID in place before
    /// handing it back to GuideData.
    /// </summary>
    private FGuideData fGuide;
    /// <summary>
    /// Item view highlighted by the guide, found by table key through FindItem; later guide steps
    /// reuse it without searching again.
    /// </summary>
    private GoodsItem RefGuideItem;

    /// <summary>
    /// Runs before OnOpen, so Instance is already set when the window's setup code and other
    /// windows look it up.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Currently selected category; InitGoodsItem casts it to int to ask BackpackData for that
    /// category's items, and each tab handler compares against it to skip redundant switches.
    /// </summary>
    private GoodsType OldBtnType = GoodsType.Base;
 
    /// <summary>
    /// Character rig whose slots the Change* methods repaint; OnOpen takes it from the "Player"
    /// object.
    /// </summary>
    public SkeletonAnimation SkeletonAnimation;
    /// <summary>
    /// Track state used by ChangeAnim to queue idle animations on track 0.
    /// </summary>
    public Spine.AnimationState SpineAnimationState;
    /// <summary>
    /// Pre-placed commander entries; OnClickAddPeople fills them by index, one per ManDic entry, so
    /// this list needs at least as many entries as ManDic has.
    /// </summary>
    public List<ManInfo> manLists;
    /// <summary>
    /// Image and RectTransform of the selected tab button; each tab handler swaps the old one back
    /// to OFF art and under the "OFF" parent before pointing these at the new button.
    /// </summary>
    private Image OldBtnImg;
    private RectTransform OldBtnRectTransform;
    /// <summary>
    /// Cached from GameManager in OnOpen; every equipment method reads CurEquipItem and
    /// CurWeaponItem through it.
    /// </summary>
    private PlayerData playerData;
    /// <summary>
    /// Setup order matters here: BtnAtlas must load before any button art changes, and playerData
    /// must be assigned before RefreshWeapon, because every Change* method reads equipment through
    /// it.
    /// </summary>
    public override void OnOpen()
    {
        // Every OFF/ON sprite swap in the tab and quantity handlers draws from this atlas.
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        InitEvent();

        // Resets the skin to "default" before any slot is repainted, so the skin entries written
        // by SkinUtilities.SetAttachment go into that skin.
        SkeletonAnimation = GetGameObject("Player").GetComponent<SkeletonAnimation>();
        SkeletonAnimation.Skeleton.SetSkin("default");

        SpineAnimationState = SkeletonAnimation.state;
        // Asks for a numeric keypad on touch devices; OnValueChange still parses and clamps
        // whatever text arrives.
        GetInputField("Num").keyboardType = TouchScreenKeyboardType.NumberPad;

        //默认panel 物资
        
        OldBtnImg =GetImage("BaseBtn");

        // Base is the tab selected when the window opens, so the tracked button, its transform and
        // OldBtnType all start at Base and must agree before the first tab click.
        OldBtnRectTransform = GetRectTransform("BaseBtn");
        //背包物资
        OldBtnType = GoodsType.Base;
        // Runs before playerData is set; this is allowed because InitGoodsItem reads BackpackData
        // directly from GameManager.
        InitGoodsItem();

        // Must come before the RefreshWeapon call that follows, since every slot method reads
        // playerData.
        playerData = GameManager.Instance.PlayerData;
        //主角形象
        RefreshWeapon();
        // Fills the fixed labels from the language table, shows the new-item dots for each tab,
        // and starts with the item details panel and the add-capacity button hidden.
        Translate();
        BackpackPageDot();
        GetGameObject("ItemTips").SetActive(false);
        GetGameObject("AddBackageBtn").SetActive(false);
    }

    /// <summary>
    /// Each label is looked up by object name and filled from one language key; a renamed object in
    /// the prefab would make GetText return nothing for that label.
    /// </summary>
    private void Translate()
    {
        GetText("Name").text = GameManager.Instance.GetLanguageByString("Backpack_10001");
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Backpack_10002");
        GetText("CancleText").text = GameManager.Instance.GetLanguageByString("Backpack_10003");
        GetText("ConfirmText").text = GameManager.Instance.GetLanguageByString("Backpack_10004");
        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("FoodText").text = GameManager.Instance.GetLanguageByString("Backpack_10006");
        GetText("EweaponlText").text = GameManager.Instance.GetLanguageByString("Backpack_10007");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
    }

    /// <summary>
    /// Rebuilds the whole character look. ChangeWeapon runs first, then the equipped clothing's
    /// table value m_ResourcePath picks which body slots take the equipment sprite (true) or the
    /// default sprite (false). For clothing, m_ResourcePath is used as a layout code, not as a file
    /// path. The optional args parameter lets this method also serve as an event handler.
    /// </summary>
    public void RefreshWeapon(object[] args=null)
    {
        //刷新武器
        ChangeWeapon();

        // A null goodsId means no clothing is equipped, which falls through to the final else and
        // restores the default sprite in every slot.
        if (playerData.CurEquipItem.goodsId!=null)
        {
            // Ids look like "key_suffix"; only the part before the first underscore is used, so an
            // id "E7_3" reads table row "E7". A layout code outside "1".."12" matches no branch
            // and leaves every slot as it is.
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurEquipItem.goodsId.Split('_')[0]);
            //武器部位
            if (equipTable.m_ResourcePath == "1")
            {
            
                // ChangeUpArm ends by calling ChangeColdWeapon, so the hand slots and idle
                // animation are rebuilt again each time a layout branch runs.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "2")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(true);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "3")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeLeg(true);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "4")
            {
                // Layout "4" changes only the main slot and restores defaults everywhere else,
                // including the arms.
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "5")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "6")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "7")
            {
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "8")
            {
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "9")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "10")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeLeg(true);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "11")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(true);
                ChangeMain(true);
                ChangeEnclosure(false);
            }
            else if (equipTable.m_ResourcePath == "12")
            {
                // Layout "12" is the only one that sets the enclosure slot as well as every other
                // body part.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeLeg(true);
                ChangeMain(true);
                ChangeEnclosure(true);
            }
        }
        else
        {
            // Main runs first here, but the result is the same as in any other order, because each
            // call writes a different slot.
            ChangeMain(false);
            ChangeUpArm(false);
            ChangeArm(false);
            ChangeHead(false);
            ChangeFoot(false);
            ChangeHand(false);
            ChangeLeg(false);
            ChangeEnclosure(false);
        }
    }

    /// <summary>
    /// Repaints the weapon side of the rig. Equip type 11 and the no-weapon case both go through
    /// ChangeColdWeapon, which rebuilds all three hand slots and queues the idle animation. Any
    /// other type only replaces slot "shou 1-1" with the weapon sprite and returns without touching
    /// the animation.
    /// </summary>
    private void ChangeWeapon()
    {
        // A null weapon goodsId still runs ChangeColdWeapon, which then resets the hand slots from
        // the clothing data alone.
        if (playerData.CurWeaponItem.goodsId!=null)
        {
            //获取武器类型
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(
                playerData.CurWeaponItem.goodsId.Split('_')[0]);

            // For weapons, m_ResourcePath is used as the sprite path to load, unlike its
            // layout-code use for clothing in RefreshWeapon.
            if (equipTable.m_EquipType == 11)
            {
                //冷武器 - 右手加换左右手
                ChangeColdWeapon();
            }
            else
            {
                //热武器 - 左手
                var Slot1 = SkeletonAnimation.skeleton.FindSlot("shou 1-1");
                // A missing slot is logged and the method returns, so the weapon art is skipped
                // but the rest of RefreshWeapon still runs.
                if (Slot1 == null)
                {
                    Debug.Log("未找到Slot");
                    return;
                }
                Debug.Log("找到Slot");
                // The slot index and current attachment are needed to write a clone back into the
                // skin under the same name, so later lookups by that name find the new image.
                int Index1 = Slot1.Data.Index;
                Attachment TyongSd1 = Slot1.Attachment;

                // The sprite is loaded by the table path; the attachment clone below is built from
                // it.
                Sprite aa1 = ResourceManager.Load<Sprite>(equipTable.m_ResourcePath);

                // The clone keeps the existing attachment's shape but maps it to the new sprite,
                // using the primary material of the skeleton's first atlas asset.
                Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

                // Order matters: the clone is stored in the current skin first, and then the slot
                // is told to show the attachment with that name, so the Spine lookup finds the
                // clone rather than the original.
                Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
                //按ID替换图片
                SkeletonAnimation.skeleton.SetAttachment("shou 1-1", TyongSd1.Name);
            }
        }
        else
        {
            ChangeColdWeapon();
        }
    }

    /// <summary>
    /// Decides the three hand slots from two lookups: the weapon row and the clothing row, each
    /// null when nothing is equipped. No weapon and no clothing resets all hands. Clothing without
    /// a weapon switches only "shou 2a-1". With a weapon, "shou 2a-1" always takes its off state,
    /// and type 11 enables "shou 2a-2" while other types enable "shou 1-1". The method ends by
    /// queuing the matching idle animation.
    /// </summary>
    private void ChangeColdWeapon()
    {
        //武器
        EquipTableGenerate weaponTable = null;
        //衣服
        EquipTableGenerate equipTable = null;

        if (playerData.CurWeaponItem.goodsId != null)
        {
            weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(
                playerData.CurWeaponItem.goodsId.Split('_')[0]);
        }
        else
        {
            weaponTable = null;
        }

        // With weaponTable null and equipTable null, all three hand methods receive false; every
        // branch passes both rows through, because the hand methods also check them themselves.
        if (playerData.CurEquipItem.goodsId != null)
        {
            equipTable = DataGenerateManager<EquipTableGenerate>.GetData(
                playerData.CurEquipItem.goodsId.Split('_')[0]);
        }
        else
        {
            equipTable = null;
        }

        //判断左右手变换状态
        if (weaponTable == null && equipTable == null)
        {
            //装备左手
            ChangeEquipHand(false,weaponTable,equipTable);
            //装备右手
            ChangeCoolHand(false, weaponTable, equipTable);
            //热武器左手
            ChangeHeatHand(false, weaponTable, equipTable);
        }
        else if (weaponTable == null && equipTable != null)
        {
            //装备左手
            ChangeEquipHand(true, weaponTable, equipTable);
            //装备右手
            ChangeCoolHand(false, weaponTable, equipTable);
            //热武器左手
            ChangeHeatHand(false, weaponTable, equipTable);
        }
        else
        {
            //装备左手
            ChangeEquipHand(false,weaponTable,equipTable);
            
            //武器 
            if (weaponTable.m_EquipType == 11)
            {
                //冷武器
                ChangeCoolHand(true, weaponTable, equipTable);
                //热武器左手
                ChangeHeatHand(false, weaponTable, equipTable);
            }
            else
            {
                //装备右手
                ChangeCoolHand(false, weaponTable, equipTable);
                //热武器左手
                ChangeHeatHand(true, weaponTable, equipTable);
            }
        }

        //切换动画
        ChangeAnim();
    }

    /// <summary>
    /// Reads the weapon from GameManager directly rather than from playerData. AddAnimation queues
    /// the loop behind whatever track 0 is already playing instead of cutting it off, so every
    /// equipment refresh adds another queued entry.
    /// </summary>
    private void ChangeAnim()
    {
        // Equip type 11 and no weapon both queue "PLAYER_Idle5"; every other weapon type queues
        // "PLAYER_Combat Idle".
        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
        {
            if (DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0])
                    .m_EquipType == 11)
            {
                //冷武器
                SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0);
            }
            else
            {
                //热武器
                SpineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 0);
            }
        }
        else
        {
            // No weapon uses the same idle loop as the type 11 branch.
            SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0);
        }
    }

    /// <summary>
    /// Paints slot "shou 2a-1". With isChange true, a sprite is chosen only when there is clothing
    /// and no weapon. Three listed clothing keys keep the default sprite, and every other key loads
    /// its key followed by the slot name. With isChange false, the default sprite is used when
    /// there is no weapon and "Share_BG1" when there is one.
    /// </summary>
    private void ChangeEquipHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        // Like every slot method here, a missing slot logs and returns before any sprite is
        // loaded.
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("shou 2a-1");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;

        Sprite aa1 = null;

        // If isChange is true but the weapon/clothing check below fails, aa1 stays null and is
        // still passed to GetRemappedClone; ChangeColdWeapon only passes true when there is
        // clothing and no weapon.
        if (isChange)
        {
            //判断穿戴
            if (weaponTable == null && equipTable != null)
            {
                // These three keys show the plain default image in this slot even while their
                // clothing is worn.
                if (equipTable.m_key == "Amg302014" || equipTable.m_key == "Amg302022" || equipTable.m_key == "Amg302009")
                {
                    aa1 = ResourceManager.Load<Sprite>("shou 2a-1");
                }
                else
                {
                    aa1 = ResourceManager.Load<Sprite>(equipTable.m_key + "shou 2a-1");
                }
            }
        }
        else
        {
            // isChange is false both when nothing is worn and when a weapon is held; the weapon
            // case loads "Share_BG1" in place of the default sprite.
            if (weaponTable == null)
            {
                aa1 = ResourceManager.Load<Sprite>("shou 2a-1");
            }
            else
            {
                aa1 = ResourceManager.Load<Sprite>("Share_BG1");
            }
        }

        // The clone and skin write follow the same order as in ChangeWeapon: clone, then store it
        // in the skin, then select it by name.
        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);
        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("shou 2a-1", TyongSd1.Name);
    }

    /// <summary>
    /// Paints slot "shou 2a-2", which ChangeColdWeapon enables only for type 11 weapons. The sprite
    /// comes from the weapon's resource path unless the clothing has its own variant. In that case
    /// the name is the clothing id prefix plus a suffix picked by weapon key: " 2" for Amg301001, "
    /// 1" for Amg301002, and " 3" for any other key.
    /// </summary>
    private void ChangeCoolHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("shou 2a-2");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;

        Sprite aa1 = null;

        if (isChange)
        {
            // With no clothing, or a clothing layout code of 9, 22, 14, 4 or 5, the weapon's own
            // sprite is used; those layout codes have no per-weapon hand variant.
            if (equipTable == null || equipTable.m_ResourcePath == "9" || equipTable.m_ResourcePath == "22" || equipTable.m_ResourcePath == "14" || equipTable.m_ResourcePath == "4"||equipTable.m_ResourcePath=="5")
            {
                aa1 = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
            }
            else
            {
                // Example: clothing id "E7_2" with weapon key "Amg301002" loads sprite "E7 1"; any
                // unlisted weapon key would load "E7 3".
                if (weaponTable.m_key == "Amg301001")
                {
                    aa1 = ResourceManager.Load<Sprite>(
                        playerData.CurEquipItem.goodsId.Split('_')[0] + " 2");
                    
                }else if (weaponTable.m_key == "Amg301002")
                {
                    aa1 = ResourceManager.Load<Sprite>(
                        playerData.CurEquipItem.goodsId.Split('_')[0] + " 1");
                }
                else
                {
                    aa1 = ResourceManager.Load<Sprite>(
                        playerData.CurEquipItem.goodsId.Split('_')[0] + " 3");
                }

                
            }

            
        }
        else
        {
            // When disabled, the slot receives "Share_BG1", the same sprite the other hand methods
            // use in their off state.
            aa1 = ResourceManager.Load<Sprite>("Share_BG1");
        }

        // Same clone, store and select order as the other slot methods; only the slot name
        // differs.
        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);


        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("shou 2a-2", TyongSd1.Name);
    }

    /// <summary>
    /// Paints slot "shou 1-1", the same slot ChangeWeapon writes for non-type-11 weapons. Enabled,
    /// it loads the weapon's resource path and so needs weaponTable to be non-null; disabled, it
    /// uses "Share_BG1".
    /// </summary>
    private void ChangeHeatHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("shou 1-1");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;

        Sprite aa1 = null;

        // ChangeColdWeapon passes true here only after it has confirmed a weapon row exists.
        if (isChange)
        {
            aa1 = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
        }
        else
        {
            aa1 = ResourceManager.Load<Sprite>("Share_BG1");
        }

        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);
        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("shou 1-1", TyongSd1.Name);
    }

    /// <summary>
    /// Paints the main body slot "qugan": enabled uses the clothing id prefix followed by "qugan",
    /// and disabled uses the plain "qugan" sprite. Enabled assumes CurEquipItem.goodsId is
    /// non-null, which RefreshWeapon guarantees by calling with true only inside its non-null
    /// branch.
    /// </summary>
    private void ChangeMain(bool isChange)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("qugan");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;

        Sprite aa1;
        if (isChange)
        {
            // Example: clothing id "E7_2" loads sprite "E7qugan", with no separator between the
            // prefix and the slot name.
            aa1 = ResourceManager.Load<Sprite>(playerData.CurEquipItem.goodsId.Split('_')[0] + "qugan");
        }
        else
        {
            // The default sprite shares its name with the slot, which is the pattern every
            // body-part method follows.
            aa1 = ResourceManager.Load<Sprite>("qugan");
        }

        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);
        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("qugan", TyongSd1.Name);
    }

    private void ChangeHand(bool isChange)
    {
    }

    /// <summary>
    /// Paints three arm slots independently. A missing slot is logged and skipped, and the method
    /// moves on to the next slot rather than returning. Sprite names follow the same rule as
    /// ChangeMain: clothing prefix plus slot name when enabled, slot name alone when not. The
    /// method ends by rebuilding the hand slots.
    /// </summary>
    private void ChangeUpArm(bool isChange)
    {
        // Unlike ChangeMain and ChangeHead, this missing-slot branch does not return, so the other
        // two slots are still processed.
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("shou 1a-1");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index1 = Slot1.Data.Index;
            Attachment TyongSd1 = Slot1.Attachment;
            
            Sprite aa1;
            if (isChange)
            {
                aa1 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "shou 1a-1");
            }
            else
            {
                aa1 = ResourceManager.Load<Sprite>("shou 1a-1");
            }
            
            Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("shou 1a-1", TyongSd1.Name);
        }
        
        // Second arm slot, handled exactly like the first but under its own name.
        var Slot2 = SkeletonAnimation.skeleton.FindSlot("shoubi 1-2");
        if (Slot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index2 = Slot2.Data.Index;
            Attachment TyongSd2 = Slot2.Attachment;
            
            Sprite aa2 ;
            if (isChange)
            {
                aa2 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "shoubi 1-2");
            }
            else
            {
                aa2 = ResourceManager.Load<Sprite>("shoubi 1-2");
            }
            
            Attachment BegoneAtachment2 = TyongSd2.GetRemappedClone(aa2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index2, TyongSd2.Name, BegoneAtachment2);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("shoubi 1-2", TyongSd2.Name);
        }

        // Third arm slot; same rule as the previous two.
        var Slot3 = SkeletonAnimation.skeleton.FindSlot("shoubi 2-2");
        if (Slot3 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index3 = Slot3.Data.Index;
            Attachment TyongSd3 = Slot3.Attachment;
            
            Sprite aa3;
            if (isChange)
            {
                aa3 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "shoubi 2-2");
            }
            else
            {
                aa3 = ResourceManager.Load<Sprite>("shoubi 2-2");
            }
            
            Attachment BegoneAtachment3 = TyongSd3.GetRemappedClone(aa3, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index3, TyongSd3.Name, BegoneAtachment3);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("shoubi 2-2", TyongSd3.Name);
        }
        // Runs the full hand and animation rebuild after the arm sprites change, so every
        // RefreshWeapon layout branch redoes the hand work that ChangeWeapon already did.
        ChangeColdWeapon();
    }

    /// <summary>
    /// Paints the two lower-arm slots "shoubi 2-1" and "shoubi 1-1" with the prefix-plus-slot-name
    /// rule. Each slot is skipped on its own if missing, and nothing else is called afterwards.
    /// </summary>
    private void ChangeArm(bool isChange)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("shoubi 2-1");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index1 = Slot1.Data.Index;
            Attachment TyongSd1 = Slot1.Attachment;
            
            Sprite aa1;
            if (isChange)
            {
                aa1 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "shoubi 2-1");
            }
            else
            {
                aa1 = ResourceManager.Load<Sprite>("shoubi 2-1");
            }
            Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("shoubi 2-1", TyongSd1.Name);
        }

        var Slot2 = SkeletonAnimation.skeleton.FindSlot("shoubi 1-1");
        if (Slot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index2 = Slot2.Data.Index;
            Attachment TyongSd2 = Slot2.Attachment;
            
            Sprite aa2 ;
            if (isChange)
            {
                aa2 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "shoubi 1-1");
            }
            else
            {
                aa2 = ResourceManager.Load<Sprite>("shoubi 1-1");
            }
            
            Attachment BegoneAtachment2 = TyongSd2.GetRemappedClone(aa2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index2, TyongSd2.Name, BegoneAtachment2);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("shoubi 1-1", TyongSd2.Name);
        }
    }

    /// <summary>
    /// Paints the single slot "tou"; a missing slot returns before loading. Enabled it loads the
    /// clothing prefix plus "tou", so with clothing "E7_2" the sprite is "E7tou".
    /// </summary>
    private void ChangeHead(bool isChange)
    {
        //头
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("tou");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;
        
        Sprite aa1;
        if (isChange)
        {
            aa1 = ResourceManager.Load<Sprite>(
                playerData.CurEquipItem.goodsId.Split('_')[0] + "tou");
        }
        else
        {
            aa1 = ResourceManager.Load<Sprite>("tou");
        }
        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("tou", TyongSd1.Name);
    }

    /// <summary>
    /// Paints "tui 1-1" and then "tui 2-1". A missing first slot is only logged and the second is
    /// still tried; a missing second slot returns, which is also the end of the method.
    /// </summary>
    private void ChangeLeg(bool isChange)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("tui 1-1");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index1 = Slot1.Data.Index;
            Attachment TyongSd1 = Slot1.Attachment;

            Sprite aa1;
            if (isChange)
            {
                aa1 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "tui 1-1");
            }
            else
            {
                aa1 = ResourceManager.Load<Sprite>("tui 1-1");
            }
            
            Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("tui 1-1", TyongSd1.Name);
        }

        // Second leg slot; the same prefix-plus-name rule applies.
        var Slot2 = SkeletonAnimation.skeleton.FindSlot("tui 2-1");
        if (Slot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index2 = Slot2.Data.Index;
        Attachment TyongSd2 = Slot2.Attachment;
        
        Sprite aa2;
        if (isChange)
        {
            aa2 = ResourceManager.Load<Sprite>(
                playerData.CurEquipItem.goodsId.Split('_')[0] + "tui 2-1");
        }
        else
        {
            aa2 = ResourceManager.Load<Sprite>("tui 2-1");
        }
        Attachment BegoneAtachment2 = TyongSd2.GetRemappedClone(aa2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index2, TyongSd2.Name, BegoneAtachment2);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("tui 2-1", TyongSd2.Name);
    }

    /// <summary>
    /// Paints "tui 1-2" and "tui 2-2", with the same skip-then-return pattern as ChangeLeg.
    /// </summary>
    private void ChangeFoot(bool isChange)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("tui 1-2");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int Index1 = Slot1.Data.Index;
            Attachment TyongSd1 = Slot1.Attachment;
            
            Sprite aa1;
            if (isChange)
            {
                aa1 = ResourceManager.Load<Sprite>(
                    playerData.CurEquipItem.goodsId.Split('_')[0] + "tui 1-2");
            }
            else
            {
                aa1 = ResourceManager.Load<Sprite>("tui 1-2");
            }
            Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

            Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
            //按ID替换图片
            SkeletonAnimation.skeleton.SetAttachment("tui 1-2", TyongSd1.Name);
        }

        // Second foot slot; a missing slot here ends the method, as the last step would anyway.
        var Slot2 = SkeletonAnimation.skeleton.FindSlot("tui 2-2");
        if (Slot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index2 = Slot2.Data.Index;
        Attachment TyongSd2 = Slot2.Attachment;

        Sprite aa2;
        if (isChange)
        {
            aa2 = ResourceManager.Load<Sprite>(
                playerData.CurEquipItem.goodsId.Split('_')[0] + "tui 2-2");
        }
        else
        {
            aa2 = ResourceManager.Load<Sprite>("tui 2-2");
        }
        Attachment BegoneAtachment2 = TyongSd2.GetRemappedClone(aa2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index2, TyongSd2.Name, BegoneAtachment2);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("tui 2-2", TyongSd2.Name);
    }

    /// <summary>
    /// Paints slot "fujian", which only layout "12" enables; every other layout, and the
    /// no-clothing case, restores the default "fujian" sprite.
    /// </summary>
    private void ChangeEnclosure(bool isChange)
    {
        var Slot1 = SkeletonAnimation.skeleton.FindSlot("fujian");
        if (Slot1 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        Debug.Log("找到Slot");
        int Index1 = Slot1.Data.Index;
        Attachment TyongSd1 = Slot1.Attachment;
        
        Sprite aa1;
        if (isChange)
        {
            aa1 = ResourceManager.Load<Sprite>(
                playerData.CurEquipItem.goodsId.Split('_')[0] + "fujian");
        }
        else
        {
            aa1 = ResourceManager.Load<Sprite>("fujian");
        }
        Attachment BegoneAtachment1 = TyongSd1.GetRemappedClone(aa1, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,true);

        Spine.Unity.Modules.AttachmentTools.SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, Index1, TyongSd1.Name, BegoneAtachment1);
        //按ID替换图片
        SkeletonAnimation.skeleton.SetAttachment("fujian", TyongSd1.Name);
    }

    /// <summary>
    /// Reuses pooled views by index and only creates new ones when the category has more items than
    /// the pool. Example: with 5 pooled views and 3 items, views 0..2 are reactivated and
    /// re-initialised; views 3..4 stay as they were, which is why OnRefresh hides all of them
    /// first. With 7 items, views 5 and 6 are created from the "GoodsInfo" template.
    /// </summary>
    private void InitGoodsItem()
    {
        //存放背包物品指定类型
        List<GoodItem> itemList=GameManager.Instance.BackpackData.GetItemListByType((int)OldBtnType);
        // An empty category skips the loop and only updates the capacity text.
        int len = itemList.Count;
        for (var i = 0; i < len; i++)
        {
            var item = itemList[i];
            // i + 1 > Count means index i has no pooled view yet; because the list grows by
            // exactly one per pass, this is true only when i equals Count.
            if (i + 1 > ItemList.Count)
            {
                //实例化道具
                var itemObj = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("Content"));
                // The scale is forced to one after creation so the copy appears at its normal size
                // under "Content".
                itemObj.GetComponent<RectTransform>().localScale=Vector3.one;
                var g = itemObj.GetComponent<GoodsItem>();
                g.Init(item, GetScrollRect("ScrollView"), false, null);
                ItemList.Add(g);
            }
            else
            {
                // Reused views may have been hidden by OnRefresh, so they are reactivated before
                // Init fills them with the new item.
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].Init(item, GetScrollRect("ScrollView"), false, null);
            }
        }

        //容量
        GetText("GridNum").text =
            GameManager.Instance.BackpackData.SelfChequerCount + "/" + GameManager.Instance.BackpackData.AllChequerCount;
    }

    /// <summary>
    /// Wires clicks by object name and subscribes five GlobalEvent listeners. ExitAnim removes
    /// exactly these five, so a listener added here must also be removed there, or a closed window
    /// would keep receiving events.
    /// </summary>
    private void InitEvent()
    {
        //背包
        AddOnClickListener("Close",OnCloseClick);
        // Clicking the background closes the window the same way as the close button.
        AddOnClickListener("BG",OnCloseClick);
        AddOnClickListener("Sub",OnClickSub);
        AddOnClickListener("SubMin",OnClickSubMin);
        AddOnClickListener("Add",OnClickAdd);
        AddOnClickListener("AddMax",OnClickAddMax);
        AddOnClickListener("Cancle",OnClickCancle);
        AddOnClickListener("Confirm",OnClickConfirm);
        // Both commander buttons share one handler, which tells them apart from the last character
        // of the component name.
        AddOnClickListener("AddPeople1", OnClickAddPeople);
        AddOnClickListener("AddPeople2", OnClickAddPeople);
        AddOnClickListener("BaseBtn",OnBaseBtnClick);
        AddOnClickListener("FoodBtn",OnFoodBtnClick);
        AddOnClickListener("EweaponlBtn",OnEweaponlBtnClick);
        AddOnClickListener("EquiplBtn",OnEquiplBtnClick);
        AddOnClickListener("AddBackageBtn", OnAddBackageBtnClick);
        
        //监听道具刷新事件
        GlobalEvent.AddEvent(UIEventType.RefreshItemView,OnRefresh);
        GlobalEvent.AddEvent(UIEventType.RefreshBackpackNum,RefreshBackpackNum);

        // Guide steps for this window arrive on this event with two arguments; see GuideBackpack.
        GlobalEvent.AddEvent(GuideWindowName.BackpackWindow, GuideBackpack);

        GlobalEvent.AddEvent(GuideWindowName.BackpackPageDot, BackpackPageDot);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Dictionary keys 1 to 4 map to the Base, Food, Eweaponl and Equipl tab dots, the same keys
    /// the tab handlers clear. A missing key hides the dot, and a present key shows it exactly when
    /// its value is true.
    /// </summary>
    private void BackpackPageDot(params object[] args)
    {
        // Each key is checked with ContainsKey first so a category that was never flagged is
        // treated as false instead of throwing.
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(4))
        {
            GetGameObject("EquiplDian").SetActive(GameManager.Instance.BackpackData.backpackPageDic[4]);
        }
        else
        {
            GetGameObject("EquiplDian").SetActive(false);
        }
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(3))
        {
            GetGameObject("EweaponlDian").SetActive(GameManager.Instance.BackpackData.backpackPageDic[3]);
        }
        else
        {
            GetGameObject("EweaponlDian").SetActive(false);
        }
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(2))
        {
            GetGameObject("FoodDian").SetActive(GameManager.Instance.BackpackData.backpackPageDic[2]);
        }
        else
        {
            GetGameObject("FoodDian").SetActive(false);
        }
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(1))
        {
            GetGameObject("BaseDian").SetActive(GameManager.Instance.BackpackData.backpackPageDic[1]);
        }
        else
        {
            GetGameObject("BaseDian").SetActive(false);
        }
    }

    /// <summary>
    /// Event handler that only redraws the used/total capacity text, the same text InitGoodsItem
    /// writes.
    /// </summary>
    private void RefreshBackpackNum(object[] args)
    {
        //容量
        GetText("GridNum").text =
            GameManager.Instance.BackpackData.SelfChequerCount + "/" + GameManager.Instance.BackpackData.AllChequerCount;
    }

    /// <summary>
    /// Opens the capacity purchase window; OnOpen hides this button.
    /// </summary>
    private void OnAddBackageBtnClick(InputUIOnClickEvent inputEvent)
    {
        UIManager.OpenUIWindow<AddBackpackWindow>();
    }

    /// <summary>
    /// Closes and then destroys this window when the global close-UI event fires; unlike
    /// OnCloseClick, it plays no sound and dispatches no CloseBackpack event.
    /// </summary>
    private void CloseGameUI(object[] args)
    {
        UIManager.CloseUIWindow(this, true, (baseWindow, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Each of the four tab handlers follows the same steps. First it clears the tab's new-item dot
    /// and tells other UI to refresh dots. Then, only if the tab actually changes, it swaps the
    /// OFF/ON art and parents, stores the new type, and dispatches RefreshItemView.
    /// </summary>
    private void OnEquiplBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // Checking the value as well as the key means RefreshBackpackDot is dispatched only when a
        // visible dot was really cleared.
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(4)&&GameManager.Instance.BackpackData.backpackPageDic[4])
        {
            GetGameObject("EquiplDian").SetActive(false);
            GameManager.Instance.BackpackData.backpackPageDic[4] = false;
            GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
        }
        // Clicking the tab that is already selected skips the rebuild, so the item list is not
        // redrawn needlessly.
        if (OldBtnType != GoodsType.Equip)
        {
            string oldPath = "";
            switch (OldBtnType)
            {
                case GoodsType.Weapon:
                    oldPath = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    oldPath = "Food_OFF";
                    break;
                case GoodsType.Base:
                    oldPath = "Base_OFF";
                    break;
            }
            // The switch covers the three other tabs; oldPath keeps "" only if OldBtnType held
            // some other value.
            OldBtnImg.sprite = BtnAtlas.GetSprite(oldPath);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");

            //替换挂载
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            // The old button is reparented to "OFF" before OldBtnRectTransform is reassigned;
            // reversing these two steps would move the new button to "OFF" instead.
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            // OldBtnType must be updated before dispatching, because the RefreshItemView handler,
            // OnRefresh, rebuilds the list from OldBtnType.
            OldBtnType = GoodsType.Equip;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// Same tab switch as the Equip tab for the weapon category, plus one guide step: after
    /// switching, guide step Task00507 hides this button's highlight and moves to the next step.
    /// </summary>
    private void OnEweaponlBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(3)&&GameManager.Instance.BackpackData.backpackPageDic[3])
        {
            GetGameObject("EweaponlDian").SetActive(false);
            GameManager.Instance.BackpackData.backpackPageDic[3] = false;
            GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
        }
        if (OldBtnType != GoodsType.Weapon)
        {
            string oldPath = "";
            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    oldPath = "Equipl_OFF";
                    break;
                case GoodsType.Food:
                    oldPath = "Food_OFF";
                    break;
                case GoodsType.Base:
                    oldPath = "Base_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(oldPath);
            OldBtnImg = GetImage("EweaponlBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Eweaponl_ON");

            //替换挂载
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EweaponlBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            OldBtnType = GoodsType.Weapon;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            
            // Guide steps are only checked while the current save's novice guide value is false.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00507")
                {
                    GetRectTransform("EweaponlBtn").Find("Guide").gameObject.SetActive(false);
                    // Advancing the guide here means the next step's GuideBackpack call arrives
                    // only after the weapon list has been rebuilt.
                    NextGuide(fGuide);
                }
            }
        }
    }

    /// <summary>
    /// Food tab switch; after switching, guide step Task00305 hides the button's highlight and
    /// advances the guide.
    /// </summary>
    private void OnFoodBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(2)&&GameManager.Instance.BackpackData.backpackPageDic[2])
        {
            GetGameObject("FoodDian").SetActive(false);
            GameManager.Instance.BackpackData.backpackPageDic[2] = false;
            GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
        }
        if (OldBtnType != GoodsType.Food)
        {
            string oldPath = "";
            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    oldPath = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    oldPath = "Eweaponl_OFF";
                    break;
                case GoodsType.Base:
                    oldPath = "Base_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(oldPath);
            OldBtnImg = GetImage("FoodBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Food_ON");

            //替换挂载
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("FoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            
            OldBtnType = GoodsType.Food;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            
            // Same novice-guide check as the weapon tab; only Task00305 reacts on this tab.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && (fGuide.CurGuideID == "Task00305" ))
                {
                    GetRectTransform("FoodBtn").Find("Guide").gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
                
            }
        }
    }

    /// <summary>
    /// Base tab switch; it has no guide step, so only the shared dot, art, parent and refresh steps
    /// run.
    /// </summary>
    private void OnBaseBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.BackpackData.backpackPageDic.ContainsKey(1)&&GameManager.Instance.BackpackData.backpackPageDic[1])
        {
            GetGameObject("BaseDian").SetActive(false);
            GameManager.Instance.BackpackData.backpackPageDic[1] = false;
            GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
        }
        if (OldBtnType != GoodsType.Base)
        {
            string oldPath = "";
            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    oldPath = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    oldPath = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    oldPath = "Food_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(oldPath);
            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");

            //替换挂载
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            OldBtnType = GoodsType.Base;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }
    
    //添加指挥官
    private void OnClickAddPeople(InputUIOnClickEvent inputEvent)
    {
        // Substring(9) takes everything after the first nine characters, so "AddPeople1" gives "1"
        // and "AddPeople2" gives "2". A slot that already holds a commander shows a message box
        // instead of opening the picker.
        GameManager.Instance.ClickButtonSFX();
        // man1Key and man2Key are checked separately; an empty or null key means that slot is
        // free.
        if (inputEvent.m_compName.Substring(9)=="1"&&!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man1Key))
        {
            OpenMessageBox();
            return;
        }

        if (inputEvent.m_compName.Substring(9)=="2"&&!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man2Key))
        {
            OpenMessageBox();
            return;
        }
        // Opens the picker and fills manLists in ManDic's enumeration order, passing the parsed
        // slot number so the chosen commander goes to the clicked slot.
        GetGameObject("Command").gameObject.SetActive(true);
        int i = 0;
        // Indexes manLists without a bound check, so ManDic must not have more entries than
        // manLists.
        foreach (var data in GameManager.Instance.ManData.ManDic)
        {
            manLists[i].Init(data.Key, data.Value, this, int.Parse(inputEvent.m_compName.Substring(9)), false);
            i++;
        }
    }

    

    /// <summary>
    /// Closing always sets Begin to true, dispatches CloseBackpack, then closes and destroys the
    /// window. For guide steps Task00310 and Task00510 it first hides the guide overlay and opens
    /// the dialogue window for the current step.
    /// </summary>
    void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
             // Begin is also set back to true in ExitAnim; the guide steps in GuideBackpack set it
             // to false while they are active.
             GameManager.Instance.Begin = true;
     
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // fGuide is re-read from GuideData here, so the dialogue receives the current step
            // even if GuideBackpack never ran.
            if (fGuide != null && (fGuide.CurGuideID == "Task00310"||fGuide.CurGuideID=="Task00510"))
            {
                GameManager.Instance.Begin = true;
                GuideBG.SetActive(false);
                Guide.SetActive(false);
        
                // The dialogue callback runs after the window opens and captures these fields; it
                // sets the window's guide data and hides its mask before calling OnOpen itself.
                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);
                UIManager.OpenUIWindow("NativeDialogueWindow", (baseWindow, objs2) =>
                {
                    NativeDialogueWindow nativeDialogueWindow = baseWindow as NativeDialogueWindow;
                    if (nativeDialogueWindow)
                    {
                        nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                        nativeDialogueWindow.ListGuide = ListGuide;
                        nativeDialogueWindow.fGuide = fGuide;
                        nativeDialogueWindow.m_bgMask.SetActive(false);
                        nativeDialogueWindow.OnOpen();
                    }
                });
            }
        }
        // The event is dispatched before the close starts, so listeners run while this window is
        // still open.
        GlobalEvent.DispatchEvent(UIEventType.CloseBackpack);
        UIManager.CloseUIWindow(this, true, (baseWindow, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Shows the shared "MessageBox_10001" text; the check keeps a second box from opening while
    /// one is already active.
    /// </summary>
    private void OpenMessageBox()
    {
        // A null Instance means no message box has been created yet; an inactive one is reopened
        // through UIManager.
        if (MessageBoxWindow.Instance==null||!MessageBoxWindow.Instance.gameObject.activeSelf)
        {
            UIManager.OpenUIWindow("MessageBoxWindow", (baseWindow, objs) =>
            {
                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10001"));
            });
        }
        
    }

    /// <summary>
    /// Handler for RefreshItemView. Hiding every pooled view first ensures views beyond the new
    /// category's count stay hidden, since InitGoodsItem only reactivates the first N.
    /// </summary>
    void OnRefresh(object[] args)
    {
        for (var i=0;i<ItemList.Count;i++)
        {
           ItemList[i].gameObject.SetActive(false);
        }
        InitGoodsItem();
    }
    //减到最小
    void OnClickSubMin(InputUIOnClickEvent e)
    {
        // Jumps straight to 1 and updates the art: the decrease buttons go OFF and the increase
        // buttons go ON. When CurrNum is already 1 it returns without changing anything.
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        }
        CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }
    //加到最大
    void OnClickAddMax(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Mirror of OnClickSubMin: jumps to NumMax, turns the increase buttons OFF and the
        // decrease buttons ON, and does nothing when already at the maximum.
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum = NumMax;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// Steps down by one, never below 1. Example: at 2, one click gives 1, and the decrease buttons
    /// go OFF and return early; at 4, it gives 3 and all four buttons show ON.
    /// </summary>
    void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        }
        CurrNum -= 1;
        GetInputField("Num").text = CurrNum.ToString();
        // Reaching the lower bound is the only case where the decrease art turns OFF.
        if (CurrNum == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            return;
        }
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// Steps up by one, never above NumMax. Example: with NumMax 3, going from 2 to 3 turns the
    /// increase art OFF; going from 1 to 2 leaves all four ON.
    /// </summary>
    void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum += 1;
        GetInputField("Num").text = CurrNum.ToString();
        // Reaching NumMax is the only case where the increase art turns OFF.
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            return;
        }
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// Called when the amount field changes. Input is clamped to 1 through NumMax and the button
    /// art follows the result; empty or non-numeric text counts as 0.
    /// </summary>
    public void OnValueChange()
    {
        // A maximum of 1 forces the field back to "1" whatever was typed, and turns all four
        // buttons OFF.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetInputField("Num").text=1.ToString();
            CurrNum = 1;
            return;
        }
        int value;
        // TryParse leaves value at 0 for text that is not a number, so the field falls into the
        // lower clamp. Example: with NumMax 5, "9" becomes "5" and "abc" becomes "1".
        int.TryParse(GetInputField("Num").text, out value);
        if (value >= NumMax)
        {
            GetInputField("Num").text = NumMax.ToString();
            CurrNum = NumMax;
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else if (value <= 1)
        {
            GetInputField("Num").text = 1.ToString();
            CurrNum = 1;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            // This branch is reached only when TryParse succeeded with a value between 2 and
            // NumMax - 1, so parsing the same text again gives that value.
            CurrNum = int.Parse(GetInputField("Num").text);
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        
    }

    /// <summary>
    /// Cancelling just plays the click sound and hides the popup; CurrNum stays as it was until
    /// ShowTips resets it.
    /// </summary>
    void OnClickCancle(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        HideTips();
    }

    /// <summary>
    /// Removes the chosen amount of CurGoodsItem from the backpack and then always hides the popup.
    /// Base and Food items are always removed. Equip and Weapon items are removed only when their
    /// table row has m_IsDiscard set to 1; otherwise nothing changes.
    /// </summary>
    void OnClickConfirm(InputUIOnClickEvent e)
    {
        // This flag is the opposite of IsMoveToWareHouse and is passed to RemoveItem with it.
        bool isFromQuickBar = false;

        //音效
        if (IsMoveToWareHouse)
        {
            GameManager.Instance.ClickButtonSFX();
        }
        else
        {
            var sData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20307");
            AudioPlayManager.PlaySFX2D(sData.m_Resource, 1);
            isFromQuickBar = true;
        }

        // The amount is read from the input text rather than CurrNum; OnValueChange keeps that
        // text within 1..NumMax.
        if (int.Parse(GetInputField("Num").text) > 0)
        {
            GoodsType goodType = (GoodsType) CurGoodsItem.Item.goodsType;
            switch (goodType)
            {
                case GoodsType.Base:
                case GoodsType.Food:
                    GameManager.Instance.BackpackData.RemoveItem(CurGoodsItem.Item.goodsId,
                        int.Parse(GetInputField("Num").text), IsMoveToWareHouse,isFromQuickBar);
                    break;
                // Equipment and weapons look up their table row by the id prefix before the part
                // after the underscore.
                case GoodsType.Equip:
                case GoodsType.Weapon:
                    if (DataGenerateManager<EquipTableGenerate>.GetData(CurGoodsItem.Item.goodsId.Split('_')[0])
                        .m_IsDiscard == 1)
                    {
                        GameManager.Instance.BackpackData.RemoveItem(CurGoodsItem.Item.goodsId,
                            int.Parse(GetInputField("Num").text), IsMoveToWareHouse,isFromQuickBar);
                    }
                    break;
            }
        }
        // Runs on every path, including when nothing was removed.
        HideTips();
    }

    /// <summary>
    /// Opens the quantity popup for CurGoodsItem. The value resets to 1 with the decrease art OFF
    /// before NumMax is read, so a single-item stack ends with every button OFF.
    /// </summary>
    public void ShowTips()
    {
        CurrNum = 1;
        GetInputField("Num").text = "1";
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        // The count comes from BackpackData by id prefix, not from the item view, so the maximum
        // follows the stored count.
        NumMax = GameManager.Instance.BackpackData.GetItem(CurGoodsItem.Item.goodsId.Split('_')[0]).goodsCount;
        // With NumMax 1, both bounds are already reached, so the increase buttons go OFF as well.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        }

        GetGameObject("NumTips").SetActive(true);
        // The popup is activated and then scaled from its current scale up to one over 0.25
        // seconds.
        AnimSystem.Scale(GetGameObject("NumTips"), GetRectTransform("NumTips").localScale, Vector3.one, 0.25f);
    }

    /// <summary>
    /// Scales the popup to zero over 0.25 seconds and deactivates it only in the completion
    /// callback, so it stays visible while shrinking.
    /// </summary>
    void HideTips()
    {
        AnimSystem.Scale(GetGameObject("NumTips"), GetRectTransform("NumTips").localScale, Vector3.zero, 0.25f,
            InterpType.Default, false, RepeatType.Once, -1, 0, (args) =>
            {
                GetGameObject("NumTips").SetActive(false);
            });
    }
    
    /// <summary>
    /// Starts the base enter animation as a separate coroutine and then waits one frame end, so
    /// this coroutine finishes without waiting for the base animation.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack,
        params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Removes the five InitEvent listeners before the exit animation, so events sent while the
    /// window is closing no longer reach it.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack,
        params object[] objs)
    {
        // Each RemoveEvent must use the same event key and handler that InitEvent registered.
        GlobalEvent.RemoveEvent(GuideWindowName.BackpackWindow, GuideBackpack);
        GlobalEvent.RemoveEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GlobalEvent.RemoveEvent(UIEventType.RefreshBackpackNum, RefreshBackpackNum);
        GlobalEvent.RemoveEvent(GuideWindowName.BackpackPageDot, BackpackPageDot);
        // Begin is restored here as well as in OnCloseClick, so closing through CloseGameUI also
        // releases the guide's hold.
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Handles one guide step per call. Only calls with exactly two arguments act: a guide row and
    /// the guide progress object. Each step ID shows or hides a specific highlight, and most of
    /// them set Begin to false.
    /// </summary>
    private void GuideBackpack(params object[] args)
    {
        // Any other argument count leaves the guide fields unchanged.
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            // Task00305 only highlights the food tab; OnFoodBtnClick then advances the guide when
            // that tab is clicked.
            if (fGuide != null && fGuide.CurGuideID == "Task00305")
            {
                GameManager.Instance.Begin = false;
                GetRectTransform("FoodBtn").Find("Guide").gameObject.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00306")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                
                TipsText.transform.parent.gameObject.SetActive(true);
                // The item is looked up only once; later steps reuse RefGuideItem. If FindItem
                // finds no match, RefGuideItem stays unset.
                if (!RefGuideItem)
                {
                    FindItem("Amg112006");
                    RefGuideItem.Guide.SetActive(true);
                }
            }else if (fGuide != null && fGuide.CurGuideID == "Task00307")
            {
                GameManager.Instance.Begin = false;
                TipsText.transform.parent.gameObject.SetActive(false);
                // Task00307 uses RefGuideItem directly, relying on Task00306 having found it
                // earlier.
                RefGuideItem.Guide.SetActive(false);

                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtnGuide
                    .SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00308")
            {
                GameManager.Instance.Begin = false;
                // Task00308 re-shows the same item's highlight, searching for it only if no item
                // was found before.
                if (!RefGuideItem)
                {
                    FindItem("Amg112006");
                    RefGuideItem.Guide.SetActive(true);
                }
                else
                {
                    RefGuideItem.Guide.SetActive(true);
                }
            }else if (fGuide != null && fGuide.CurGuideID == "Task00309")
            {
                GameManager.Instance.Begin = false;
                TipsText.transform.parent.gameObject.SetActive(false);
                if (RefGuideItem)
                {
                    RefGuideItem.Guide.SetActive(false);
                }
                
                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtnGuide
                    .SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00310")
            {
                GameManager.Instance.Begin = false;
                GuideBG.SetActive(true);
                Guide.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00507")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                
                TipsText.transform.parent.gameObject.SetActive(true);
                GetRectTransform("EweaponlBtn").Find("Guide").gameObject.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00508")
            {
                // Task00508 searches for the weapon item only when no guide item is held yet, and
                // sets Begin to false only in that case.
                if (!RefGuideItem)
                {
                    GameManager.Instance.Begin = false;
                    FindItem("Amg301004");
                    RefGuideItem.Guide.SetActive(true);
                }
            }else if (fGuide != null && fGuide.CurGuideID == "Task00509")
            {
                GameManager.Instance.Begin = false;
                RefGuideItem.Guide.SetActive(false);
                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtnGuide.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task00510")
            {
                // Task00510 resets the player's game time to 0 before showing the guide overlay.
                GameManager.Instance.PlayerData.GameTime = 0;
                GameManager.Instance.Begin = false;
                GuideBG.SetActive(true);
                Guide.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task01903")
            {
                GameManager.Instance.Begin = false;
                // Task01903 locks vertical scrolling while its own guide overlay is shown over the
                // list.
                GetScrollRect("ScrollView").vertical = false;
                GetGameObject("ScrollViewGuide").SetActive(true);
                GetRectTransform("Warehouse").parent.Find("Guide").gameObject.SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task01904")
            {
                GameManager.Instance.Begin = false;
                GetGameObject("AddGuide").SetActive(true);
            }else if (fGuide != null && fGuide.CurGuideID == "Task01905")
            {
                GameManager.Instance.Begin = false;
                GetGameObject("ConfirmGuide").SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scans every pooled view, including ones hidden by OnRefresh, and stores the first whose
    /// table key matches; with no match, RefGuideItem keeps its previous value.
    /// </summary>
    private void FindItem(string key)
    {
        foreach (var itemList in ItemList)
        {
            // Comparing table keys means any pooled view showing that item can match, whichever
            // tab it was filled for.
            if (itemList.ItemTable.m_key==key)
            {
                RefGuideItem = itemList;
                break;
            }
        }
    }

    /// <summary>
    /// Advances the shared guide one step. Example: current A and next B become current B and next
    /// set to row B's m_NextID, and the result is then saved through GuideData.
    /// </summary>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
        {
            return;
        }
        // The row for NextGuideID is looked up first, so CurGuideID is set from the row's own key
        // rather than copied from NextGuideID.
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }
}
