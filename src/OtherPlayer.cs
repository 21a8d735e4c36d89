/*
 * Dresses and animates a Spine character from GameManager.Instance.OtherPlayerData. Start caches
 * the Player child, its SkeletonAnimation and the NavMeshAgent, sets the default skin and calls
 * RefreshWeapon once. RefreshWeapon reads the current equip item's table row and uses its
 * m_ResourcePath code to tell each body-part method whether to load an item-prefixed sprite or the
 * plain default. It then calls ChangeColdWeapon, which decides which of three hand slots shows a
 * weapon or item sprite and finally calls ChangeAnim to restart the current animation in the
 * variant that fits the weapon. Each part method clones the slot's current attachment with a new
 * sprite, stores it in the active skin under the same name, then re-applies it by name.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using Spine.Unity.Modules.AttachmentTools;
/// <summary>
/// Needs a NavMeshAgent on this GameObject and a direct child named Player holding the
/// SkeletonAnimation; Start dereferences both without checks.
/// </summary>
public class OtherPlayer : MonoBehaviour
{

    /// <summary>
    /// 使用主体
    /// </summary>
    private SkeletonAnimation SkeletonAnimation;
    /// <summary>
    /// 控制动作
    /// </summary>
    private Spine.AnimationState m_spineAnimationState;
    /// <summary>
    /// 主体代码
    /// </summary>
    private GameObject normalObj;

    /// <summary>
    /// Filled in Start, but the swap and animation methods below read
    /// GameManager.Instance.OtherPlayerData directly on each call, not this field.
    /// </summary>
    public PlayerData otherPlayerData;

    /// <summary>
    /// Hidden in the Inspector but public; ChangeAnim sets isStopped back to false when it replaces
    /// an attack or shoot animation.
    /// </summary>
    [HideInInspector] 
    public NavMeshAgent navMeshAgent;
    void Start()
    {
        // Find searches only direct children by name; if Player is missing, .gameObject throws
        // before anything else is set up.
        normalObj = transform.Find("Player").gameObject;
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Enabled explicitly on start; ChangeAnim later writes isStopped on this agent.
        navMeshAgent.enabled = true;
        
        otherPlayerData = GameManager.Instance.OtherPlayerData;
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        // This AnimationState is what ChangeAnim drives, always on track 0.
        m_spineAnimationState = SkeletonAnimation.state;
        // Keeps this whole GameObject, with its Player child and agent, alive across scene loads,
        // so the applied outfit persists until the next refresh.
        DontDestroyOnLoad(gameObject);
        normalObj.SetActive(true);
        // A skin must be active before RefreshWeapon, because every part swap writes its cloned
        // attachment into skeleton.Skin and then re-resolves the slot by name through it.
        SkeletonAnimation.Skeleton.SetSkin("default");
        
        // One pass applies the outfit, then through ChangeColdWeapon the hand sprites, and last
        // the matching animation.
        RefreshWeapon();
        // Tilts only the Player child 45 degrees about X; the parent carrying the agent keeps its
        // own rotation.
        normalObj.transform.localEulerAngles = new Vector3(45, 0, 0);
    }

    /// <summary>
    /// 更换衣服
    /// </summary>
    public void RefreshWeapon(object[] args = null)
    {
        // A null goodsId means no equip item, and the else branch resets every part to its default
        // sprite. The part methods use this same goodsId as the sprite prefix when passed true, so
        // true must only be passed while it is non-null.
        if (GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId != null)
        {
            
            // The table key is the text before the first underscore. For example, goodsId "abc_7"
            // gives "abc", and the part methods use the same prefix to build sprite names.
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]);
            
            // m_ResourcePath acts as a layout code: each branch says which parts get the item's
            // own sprite (true) and which fall back to the default (false). A code outside "1" to
            // "11" changes no part sprite, but ChangeColdWeapon still runs below.
            if (equipTable.m_ResourcePath=="1")
            {
                // Code "1": ChangeUpArm, ChangeArm and ChangeMain load item sprites; ChangeHead,
                // ChangeFoot and ChangeLeg restore defaults.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                // ChangeMain receives true in each of the eleven codes, so an equipped item with a
                // listed code brings its own qugan sprite.
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="2")
            {
                // Code "2" is code "1" plus item sprites on both leg slots.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="3")
            {
                // Code "3" passes true to every part, the only layout that swaps head, legs and
                // feet together.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeEnclosure(true);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="4")
            {
                // Code "4" swaps only the qugan slot through ChangeMain and returns all other
                // parts to their defaults.
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="5")
            {
                // Codes "5" and "9" give the same layout: head and qugan only.
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="6")
            {
                // Code "6": both arm methods, head and qugan, with legs and feet at their
                // defaults.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="7")
            {
                // Codes "7" and "8" give the same layout: ChangeUpArm and qugan only, with
                // ChangeArm kept at its default.
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="8")
            {
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="9")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="10")
            {
                // Code "10" is code "3" with the head left at its default.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeEnclosure(true);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath=="11")
            {
                // Code "11": both arm methods, head, legs and qugan; only the feet stay at their
                // defaults.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
                ChangeLeg(true);
                ChangeMain(true);
            }
        }
        else
        {
            // With no equip item, every part is restored to its unprefixed default sprite, so none
            // of these calls reads the null goodsId.
            ChangeMain(false);
            ChangeUpArm(false);
            ChangeArm(false);
            ChangeHead(false);
            ChangeFoot(false);
            ChangeHand(false);
            ChangeEnclosure(false);
            ChangeLeg(false);
        }
        // Runs on both paths, so the hand sprites and the animation follow every outfit change.
        ChangeColdWeapon();
       
    }

    /// <summary>
    /// 更换武器
    /// </summary>
    public void ChangeColdWeapon()
    {
        // Both rows start null and stay null when the matching goodsId is null; the three-way
        // choice below depends on that.
        EquipTableGenerate weaponTable = null;
        EquipTableGenerate equipTable = null;
        if (GameManager.Instance.OtherPlayerData.CurWeaponItem.goodsId != null)
        {
            // The weapon row is looked up by the goodsId prefix before the first underscore, as in
            // RefreshWeapon.
            weaponTable =DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.OtherPlayerData.CurWeaponItem.goodsId.Split('_')[0]);
        }
        else
        {
            weaponTable = null;

        }

        if (GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId != null)
        {
            equipTable =DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]);
        }
        else
        {
            equipTable = null;
        }

        // With no weapon and no equip item, all three hand slots get their off sprite.
        if (weaponTable==null&&equipTable==null)
        {
            ChangeEquipHand(false,weaponTable, equipTable);
            ChangeCoolHand(false,weaponTable, equipTable);
            ChangeHeatHand(false,weaponTable, equipTable);
        }
        else if (weaponTable==null&&equipTable!=null)
        {
            // With an equip item but no weapon, only slot shou 2a-1 shows an item-specific hand,
            // and both weapon hands are switched off.
            ChangeEquipHand(true,weaponTable, equipTable);
            ChangeCoolHand(false,weaponTable, equipTable);
            ChangeHeatHand(false,weaponTable, equipTable);
            
        }
        else{
            // A weapon is held, with or without an equip item. Slot shou 2a-1 gets its off sprite,
            // and exactly one weapon hand is turned on.
            ChangeEquipHand(false,weaponTable, equipTable);
            // m_EquipType 11 routes the weapon to ChangeCoolHand (slot shou 2a-2); any other type
            // goes to ChangeHeatHand (slot shou 1-1).
            if (weaponTable.m_EquipType == 11)
            {
                ChangeCoolHand(true,weaponTable, equipTable);
                ChangeHeatHand(false,weaponTable, equipTable);
                
            }
            else
            {
                ChangeCoolHand(false,weaponTable, equipTable);
                ChangeHeatHand(true,weaponTable, equipTable);
            }
        }
        // Called last, after every sprite is set, so the restarted animation shows the new
        // attachments.
        ChangeAnim();
    }

    /// <summary>
    /// 修改手动作
    /// </summary>
    /// <param name="isChange"></param>
    private void ChangeEquipHand(bool isChange,EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        // Handles slot shou 2a-1. If the slot is absent from the skeleton, only a log line is
        // written and nothing changes.
        string slotName = "shou 2a-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        // Every part method guards the same way: a slot name not found in the skeleton leaves that
        // slot as it was.
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            // ChangeColdWeapon passes true only in the equip-without-weapon case, so the sprite
            // then comes from the equip row's key.
            if (isChange)
            {
                if (weaponTable==null&&equipTable!=null)
                {
                    // These three keys reuse the plain shou 2a-1 sprite. Any other key loads the
                    // key plus "shou 2a-1"; for example, key "abc" gives "abcshou 2a-1".
                    if (equipTable.m_key =="Amg302014"||equipTable.m_key =="Amg302022"||equipTable.m_key =="Amg302009")
                    {
                        newSprite = ResourceManager.Load<Sprite>($"shou 2a-1");
                    }
                    else
                    {
                        newSprite = ResourceManager.Load<Sprite>($"{equipTable.m_key}shou 2a-1");
                    }
                }
            }
            else
            {
                // In the off state, the plain hand sprite is loaded when no weapon is held;
                // otherwise Share_BG1 is loaded, so this hand is covered while a weapon hand is
                // shown.
                if (weaponTable==null)
                {
                    newSprite = ResourceManager.Load<Sprite>($"shou 2a-1");
                }
                else
                {
                    newSprite = ResourceManager.Load<Sprite>($"Share_BG1");
                    
                }
            }
            // 从原始附件中克隆新附件并关联上从头部资产中新建的Sprite,atlat使用头部自身的atlas
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            // SkinUtilities.SetAttachment only stores the clone in the skin; this by-name call
            // makes the slot pick it up now. The clone keeps the original name and becomes
            // slot.Attachment, so the next refresh clones from it and replaces it the same way.
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
    }

    /// <summary>
    /// Restarts track 0 in the variant of the current animation that fits the held weapon, keyed on
    /// SkeletonAnimation.AnimationName. The idle, walk and attack families are matched, and each
    /// new animation loops.
    /// </summary>
    private void ChangeAnim()
    {

        if (GameManager.Instance.OtherPlayerData.CurWeaponItem.goodsId != null)
        {
            
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.OtherPlayerData.CurWeaponItem.goodsId.Split('_')[0]);
            if (equipTable.m_EquipType == 11)
            {
                // Substring drops the final character, so PLAYER_Idle1 to PLAYER_Idle5 all compare
                // equal to PLAYER_Idle; the combat idle name is listed separately. The current
                // name must be at least one character long for this Substring.
                if (SkeletonAnimation.AnimationName.Substring(0,SkeletonAnimation.AnimationName.Length-1)== "PLAYER_Idle"||SkeletonAnimation.AnimationName == "PLAYER_Combat Idle"   )
                {
                    // With int bounds, Random.Range excludes the upper bound, so this picks
                    // PLAYER_Idle1 through PLAYER_Idle5; a roll of 3 gives PLAYER_Idle3.
                    m_spineAnimationState.SetAnimation(0,$"PLAYER_Idle{Random.Range(1, 6)}", true);
                
                }
                else if (SkeletonAnimation.AnimationName=="PLAYER_Walk"||SkeletonAnimation.AnimationName=="PLAYER_Walk_q1")
                {
                    // The walk restarts only while the Player child is active, and both walk
                    // variants map to plain PLAYER_Walk for this weapon type.
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk", true);
                    }
                }else if (SkeletonAnimation.AnimationName=="PLAYER_Attack"||SkeletonAnimation.AnimationName=="PLAYER_Shoot")
                {
                    // Leaving an attack resumes the agent. StopCoroutine with a string stops only
                    // a coroutine this component started under that name.
                    StopCoroutine("AutoFight");
                    navMeshAgent.isStopped = false;
                    if (normalObj.activeSelf)
                    {
                        // TimeScale is reset to 1 before looping PLAYER_Attack, so a scale set
                        // elsewhere does not carry over here.
                        m_spineAnimationState.TimeScale = 1;
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                    }
                }
                else
                {
                    // Any other animation is left running, and only its name is logged.
                    Debug.Log(SkeletonAnimation.AnimationName);
                }
            }
            else
            {
                //热武器
                if (SkeletonAnimation.AnimationName.Substring(0,SkeletonAnimation.AnimationName.Length-1)== "PLAYER_Idle"||SkeletonAnimation.AnimationName == "PLAYER_Combat Idle"   )
                {
                    // For weapons whose m_EquipType is not 11, any idle becomes PLAYER_Combat Idle
                    // at normal speed.
                    m_spineAnimationState.TimeScale = 1;
                    m_spineAnimationState.SetAnimation(0,"PLAYER_Combat Idle", true);
                
                }
                else if (SkeletonAnimation.AnimationName=="PLAYER_Walk"||SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
                {
                    if (normalObj.activeSelf)
                    {
                        // PLAYER_Walk_q1 is the walk used with this weapon type, whichever walk
                        // was playing.
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                    }
                }else if (SkeletonAnimation.AnimationName=="PLAYER_Attack"||SkeletonAnimation.AnimationName=="PLAYER_Shoot")
                {
                    
                    if (normalObj.activeSelf)
                    {
                        // Attack and shoot both become PLAYER_Shoot. Unlike the other attack
                        // paths, this one does not touch the agent, the coroutine or TimeScale.
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Shoot", true);
                    }
                }
                else
                {
                    // Unlike the type 11 branch, an unmatched animation is replaced by
                    // PLAYER_Combat Idle while the Player child is active.
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Combat Idle", true);
                    }
                }
            }
        }
        else
        {
            // With no weapon, idle, walk and attack map as for type 11, except that TimeScale is
            // reset on idle rather than on attack, and unmatched animations are left alone.
            if (SkeletonAnimation.AnimationName.Substring(0,SkeletonAnimation.AnimationName.Length-1)== "PLAYER_Idle"|| SkeletonAnimation.AnimationName == "PLAYER_Combat Idle"  )
            {
                m_spineAnimationState.TimeScale = 1;
                m_spineAnimationState.SetAnimation(0,$"PLAYER_Idle{Random.Range(1, 6)}", true);
            
            }
            else if (SkeletonAnimation.AnimationName=="PLAYER_Walk"||SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
            {
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk", true);
                }
            }else if (SkeletonAnimation.AnimationName=="PLAYER_Attack"||SkeletonAnimation.AnimationName=="PLAYER_Shoot")
            {
                StopCoroutine("AutoFight");
                navMeshAgent.isStopped = false;
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                }
            }
        }
    }
    /// <summary>
    /// 修改右手动作
    /// </summary>
    /// <param name="isChange"></param>
    private void ChangeCoolHand(bool isChange,EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        // Sets slot shou 2a-2, the hand used for m_EquipType 11 weapons; a missing slot only logs.
        string slotName = "shou 2a-2";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                // If there is no equip item, or its code is "9", "22", "14", "4" or "5", the
                // sprite is named after the weapon row's m_ResourcePath.
                if (equipTable == null||equipTable.m_ResourcePath=="9"||equipTable.m_ResourcePath=="22"||equipTable.m_ResourcePath=="14"||equipTable.m_ResourcePath=="4"||equipTable.m_ResourcePath=="5")
                {
                    // For example, a weapon whose m_ResourcePath is "xyz" loads sprite "xyz".
                    // weaponTable must be non-null here, which ChangeColdWeapon ensures whenever
                    // it passes true.
                    newSprite = ResourceManager.Load<Sprite>($"{weaponTable.m_ResourcePath}");
                }
                else
                {
                    // Otherwise the name is the equip item's id prefix plus a space and a suffix:
                    // " 2" for weapon key Amg301001 and " 1" for any other, so prefix "abc" gives
                    // "abc 1".
                    if (weaponTable.m_key =="Amg301001")
                    {
                        newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]} 2");

                    }
                    else
                    {
                        newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]} 1");

                    }
                }
            }
            else
            {
                // In the off state this hand always loads Share_BG1.
                newSprite = ResourceManager.Load<Sprite>($"Share_BG1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            // The same by-name re-apply as the other slots, so shou 2a-2 shows the new clone at
            // once.
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
    }
    
    /// <summary>
    /// Sets slot shou 1-1 for weapons whose m_EquipType is not 11. Unlike its sibling hand methods
    /// it is public; with isChange true it reads weaponTable.m_ResourcePath, so weaponTable must be
    /// non-null then.
    /// </summary>
    public void ChangeHeatHand(bool isChange,EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string slotName = "shou 1-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                newSprite = ResourceManager.Load<Sprite>($"{weaponTable.m_ResourcePath}");
            }
            else
            {
                // As for the cool hand, the off state loads Share_BG1.
                newSprite = ResourceManager.Load<Sprite>($"Share_BG1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
    }
    
    /// <summary>
    /// 更换主干
    /// </summary>
    /// <param name="isChange"></param>
    private void ChangeMain(bool isChange)
    {
        // Handles slot qugan. From here down, the part methods share one naming rule: the item
        // sprite is the id prefix plus the slot name, and the default sprite is the slot name
        // alone.
        string slotName = "qugan";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                // For example, goodsId "abc_7" loads "abcqugan"; this is valid only while
                // CurEquipItem.goodsId is non-null.
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}qugan");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"qugan");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
    }
    
    
    
    /// <summary>
    /// 替换外围
    /// </summary>
    private void ChangeEnclosure(bool isChange)
    {
       
    }
    
    /// <summary>
    /// 替换手
    /// </summary>
    private void ChangeHand(bool isChange)
    {
        
    }
    /// <summary>
    /// 替换上臂
    /// </summary>
    private void ChangeUpArm(bool isChange)
    {
        // Updates three slots in turn, shou 1a-1, shoubi 1-2 and shoubi 2-2. Each has its own
        // lookup, so a missing slot skips only that one.
        string slotName = "shou 1a-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                // For example, prefix "abc" loads "abcshou 1a-1"; the false branch loads "shou
                // 1a-1".
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}shou 1a-1");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"shou 1a-1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
        
        
        
        // The second slot follows the same prefix rule: "abcshoubi 1-2" for prefix "abc", or
        // "shoubi 1-2" alone.
        string slotName2 = "shoubi 1-2";
        Slot slot2 = SkeletonAnimation.skeleton.FindSlot(slotName2);
        if (slot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId2 = slot2.Data.Index;
            // 原始附件
            Attachment originalAttachment2 = slot2.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite2 =null;
            if (isChange)
            {
                newSprite2 = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-2");
            }
            else
            {
                newSprite2 = ResourceManager.Load<Sprite>($"shoubi 1-2");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment2 = originalAttachment2.GetRemappedClone(newSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId2, originalAttachment2.Name, newAttachment2);
            SkeletonAnimation.skeleton.SetAttachment(slotName2, originalAttachment2.Name);
        }
        
        
        string slotName3 = "shoubi 2-2";
        Slot slot3 = SkeletonAnimation.skeleton.FindSlot(slotName3);
        if (slot3 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId3 = slot3.Data.Index;
            // 原始附件
            Attachment originalAttachment3 = slot3.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            if (originalAttachment3 != null)
            {
                // Reached only when shoubi 2-2 currently shows an attachment; an empty slot is
                // left untouched instead of cloned.
                Sprite newSprite3 =null;
                if (isChange)
                {
                    newSprite3 = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-2");
                }
                else
                {
                    newSprite3 = ResourceManager.Load<Sprite>($"shoubi 2-2");
                }

                // 从原始附件中克隆新附件并关联上从头部资产中新建的
                Attachment newAttachment3 = originalAttachment3.GetRemappedClone(newSprite3, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

                // 我这里名字和原始附件一样，所以可以直接用setAttachment
                SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId3, originalAttachment3.Name, newAttachment3);
                SkeletonAnimation.skeleton.SetAttachment(slotName3, originalAttachment3.Name);
            }
        }
    }
    
    /// <summary>
    /// 替换下臂
    /// </summary>
    private void ChangeArm(bool isChange)
    {
        // Updates shoubi 2-1 and then shoubi 1-1. The second is skipped when its slot has no
        // current attachment.
        string slotName = "shoubi 2-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-1");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"shoubi 2-1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
        
        string slotName3 = "shoubi 1-1";
        Slot slot3 = SkeletonAnimation.skeleton.FindSlot(slotName3);
        if (slot3 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId3 = slot3.Data.Index;
            // 原始附件
            Attachment originalAttachment3 = slot3.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            if (originalAttachment3 != null)
            {
                Sprite newSprite3 =null;
                if (isChange)
                {
                    // Item sprite is the prefix plus "shoubi 1-1", for example "abcshoubi 1-1";
                    // the default is "shoubi 1-1".
                    newSprite3 = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-1");
                }
                else
                {
                    newSprite3 = ResourceManager.Load<Sprite>($"shoubi 1-1");
                }

                // 从原始附件中克隆新附件并关联上从头部资产中新建的
                Attachment newAttachment3 = originalAttachment3.GetRemappedClone(newSprite3, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

                // 我这里名字和原始附件一样，所以可以直接用setAttachment
                SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId3, originalAttachment3.Name, newAttachment3);
                SkeletonAnimation.skeleton.SetAttachment(slotName3, originalAttachment3.Name);
            }
        }
    }
    
    /// <summary>
    /// 替换头
    /// </summary>
    private void ChangeHead(bool isChange)
    {
        // Handles the single slot tou; the item sprite is the prefix plus tou, and the default is
        // tou alone.
        string slotName = "tou";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}tou");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"tou");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
    }
    /// <summary>
    /// 替换腿
    /// </summary>
    private void ChangeLeg(bool isChange)
    {
        // Swaps tui 1-1 and tui 2-1 with the same flag, so both leg slots share the item or
        // default state.
        string slotName ="tui 1-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-1");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"tui 1-1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
        
        
        // The second leg slot uses the same rule: prefix plus "tui 2-1", or "tui 2-1" alone.
        string slotName2 = "tui 2-1";
        Slot slot2 = SkeletonAnimation.skeleton.FindSlot(slotName2);
        if (slot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId2 = slot2.Data.Index;
            // 原始附件
            Attachment originalAttachment2 = slot2.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite2 =null;
            if (isChange)
            {
                newSprite2 = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-1");
            }
            else
            {
                newSprite2 = ResourceManager.Load<Sprite>($"tui 2-1");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment2 = originalAttachment2.GetRemappedClone(newSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId2, originalAttachment2.Name, newAttachment2);
            SkeletonAnimation.skeleton.SetAttachment(slotName2, originalAttachment2.Name);
        }
    }
    
    /// <summary>
    /// 更换脚
    /// </summary>
    private void ChangeFoot(bool isChange)
    {
        // Uses the same two-slot pattern as ChangeLeg, on tui 1-2 and tui 2-2; only codes "3" and
        // "10" pass true here.
        string slotName = "tui 1-2";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId = slot.Data.Index;
            // 原始附件
            Attachment originalAttachment = slot.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite =null;
            if (isChange)
            {
                // For example, prefix "abc" loads "abctui 1-2".
                newSprite = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-2");
            }
            else
            {
                newSprite = ResourceManager.Load<Sprite>($"tui 1-2");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment = originalAttachment.GetRemappedClone(newSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId, originalAttachment.Name, newAttachment);
            SkeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
        }
        
        
        // The second foot slot follows the same rule: prefix plus "tui 2-2", or "tui 2-2" alone.
        string slotName2 = "tui 2-2";
        Slot slot2 = SkeletonAnimation.skeleton.FindSlot(slotName2);
        if (slot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            // 获取SkinSlot ID
            int slotId2 = slot2.Data.Index;
            // 原始附件
            Attachment originalAttachment2 = slot2.Attachment;
            //从头部资产中新建一个Sprite(类型:Sprite)
            Sprite newSprite2 =null;
            if (isChange)
            {
                newSprite2 = ResourceManager.Load<Sprite>($"{GameManager.Instance.OtherPlayerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-2");
            }
            else
            {
                newSprite2 = ResourceManager.Load<Sprite>($"tui 2-2");
            }

            // 从原始附件中克隆新附件并关联上从头部资产中新建的
            Attachment newAttachment2 = originalAttachment2.GetRemappedClone(newSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);

            // 我这里名字和原始附件一样，所以可以直接用setAttachment
            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotId2, originalAttachment2.Name, newAttachment2);
            SkeletonAnimation.skeleton.SetAttachment(slotName2, originalAttachment2.Name);
        }
    }
}
