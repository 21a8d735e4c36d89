/*
 * Drives one harvestable world object taken from the "Collection" spawn pool. InitItemInfo loads
 * its table row, scale and sprites. Each player interaction then calls SetDataByState, which rolls
 * drops into the backpack and lowers the gathering counter GHP. Once GHP reaches zero, the object
 * either restarts a timed regrowth or, if removable, spends its destruction counter DHP and
 * despawns. Every change of GHP or DHP is written to GameManager.Instance.CollectionData through
 * SetUseType, keyed by land id and UUID, while a buff-driven percentage can double drop counts.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.U2D;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour
{
    //采集资源类的游戏物体添加脚本
    public CollectionInfo Info;
    /// <summary>
    /// Row of the collection table for Info.ItemId. It stays null until InitItemInfo runs, which is
    /// why Update and OnTriggerEnter check it first.
    /// </summary>
    public CollectionTableGenerate table;
    SpriteAtlas CollectionIcon;
    int CollectionHP; //资源达到持久度的上限之后再也不能采集

    /// <summary>
    /// Set when the player interacts. While it is true, Update keeps the name label shown for types
    /// 3 and 4 until showNameTime runs out.
    /// </summary>
    private bool isPlayerTarget;
    /// <summary>
    /// Name-label anchor child, looked up only for table types 3 and 4. Other types leave it null,
    /// and only type 3 and 4 code reads it.
    /// </summary>
    GameObject toggle = null;
    SpriteRenderer selfSprite;
    SpriteRenderer shadow;

    /// <summary>
    /// Countdown in seconds for the name label. SetDataByState resets it to 3 on each interaction,
    /// and Update subtracts frame time.
    /// </summary>
    private float showNameTime = 3.0f; //名字显示时间

    //遮罩控制
    NavMeshObstacle NMO;
    SpawnPool collectionPool;
    /// <summary>
    /// Land identifier passed to every CollectionData.SetUseType call together with Info.UUID.
    /// </summary>
    string landId;
    /// <summary>
    /// Percent chance from 0 to 100 of doubling a drop count outside the Buff20005 path. At 0 it
    /// never doubles, since Random.Range(0, 100) is never below 0.
    /// </summary>
    int doubleProbaility = 0;

    /// <summary>
    /// Turns the navigation obstacle off while the renderer is seen by no camera, and
    /// OnBecameVisible turns it back on, so the object blocks agents only while visible.
    /// </summary>
    private void OnBecameInvisible()
    {
        NMO.enabled = false;
    }
    private void OnBecameVisible()
    {
        NMO.enabled = true;
    }
    /// <summary>
    /// Requires a child named "Shadow" with a SpriteRenderer and a child named "Range" with a
    /// NavMeshObstacle; a missing child throws here.
    /// </summary>
    private void Awake()
    {
        shadow = transform.Find("Shadow").GetComponent<SpriteRenderer>();
        NMO = transform.Find("Range").GetComponent<NavMeshObstacle>();
    }
    /// <summary>
    /// Must run after spawning and before any interaction, since the other methods read table, Info
    /// and CollectionIcon. The object and its shadow get the same sprite. SetSkinByState then shows
    /// the depleted look and starts regrowth at once if the saved GHP is already zero.
    /// </summary>
    public void InitItemInfo(CollectionInfo info, string landId, SpriteAtlas CollectionIcon)
    {
        this.landId = landId;
        collectionPool = PoolManager.Pools["Collection"];
        Info = info;
        table = DataGenerateManager<CollectionTableGenerate>.GetData(Info.ItemId);
        this.CollectionIcon = CollectionIcon;
        // Uniform scale from the table row, e.g. m_scale 1.5 gives (1.5, 1.5, 1.5).
        transform.localScale = new Vector3(table.m_scale, table.m_scale, table.m_scale);
        if (table.m_Type == 3 || table.m_Type == 4)
        {
            toggle = Utils.FindRecursively(transform, "Toggle").gameObject;
        }
        Sprite sp = CollectionIcon.GetSprite(table.m_SourcesCol);
        selfSprite = GetComponent<SpriteRenderer>();
        selfSprite.sprite = sp;
        shadow.sprite = sp;
        //检测分配采集资源状态
        SetSkinByState();
    }

    //改变显示皮肤及状态
    void SetState(bool isAddSucess)
    {
        // GHP drops only when at least one item actually entered the backpack, so a full backpack
        // leaves the object's uses intact.
        if (isAddSucess && Info.GHP > 0)
        {

            Info.GHP--;
            SetSkinByState();
            //添加採集特殊物
            if (table.m_GetEvent.Length > 1)
            {
                string[] pars = table.m_GetEvent;
                // m_GetEvent is read as GHP threshold, monster id and count. With {"2", "X", "3"},
                // the gather that brings GHP to 2 spawns three "X" monsters at this position.
                if (Info.GHP == int.Parse(pars[0]))
                {

                    for (int i = 0; i < int.Parse(pars[2]); i++)
                    {
                        
                        GameManager.Instance.CreateMonster(pars[1], transform.position);
                                                                                         
                    }
                }
            }
        }
        // Saves the state whether or not anything was added. The last argument marks the object
        // removable when m_IsRemove is nonzero.
        GameManager.Instance.CollectionData.SetUseType(landId, Info.UUID, Info.GHP, Info.DHP, System.Convert.ToBoolean(table.m_IsRemove));
    }

    //根据状态修改资源外观
    void SetSkinByState()
    {
        // Only the depleted state changes the look; while GHP is above zero the current sprite is
        // left as is.
        if (Info.GHP == 0)//更新采集器状态
        {
            if (table.m_Type == 6) //6 机关不需要显示状态皮肤
            {
                return;
            }
            InitCollectionSpByType();
            // Started by name, so StopCoroutine("ResetCollection") in SetDataByState can cancel
            // it; Unity stops coroutines by name only when they were started by name.
            StartCoroutine("ResetCollection");
        }
    }
    // 设置采集物的显示类型
    public void SetDataByState()
    {
        // Handles one interaction. It first records table.m_key in manualData, then branches on
        // GHP: above zero is a gather, and zero is either destruction (m_IsRemove 1) or a regrowth
        // restart.
        GameManager.Instance.manualData.UpdateValue(table.m_key);
        bool bAddSuccess = false;//把判断道具添加成功的放到了方法内部
        // Arms the name label in Update for another three seconds.
        isPlayerTarget = true;
        showNameTime = 3f;
        if (Info.GHP > 0)
        {
            //提示如果消耗的本是可以降低使用次数且可重复获得的道具，要显示播放音效 
            GoodItem item; ;
            // If the backpack holds the first m_GetLimit item with persistence above zero, that
            // item's equipment sound plays, unless the sound name is "0".
            item = GameManager.Instance.BackpackData.GetItem(table.m_GetLimit[0]);
            if(item != null)
            {
                if(item.persistence >0)
                {
                    EquipTableGenerate Item = DataGenerateManager<EquipTableGenerate>.GetData(table.m_GetLimit[0]);
                    if(Item.m_Sound != "0")
                    {
                        AudioPlayManager.PlaySFX2D(Item.m_Sound);
                    }
                }
            }

            // Restores the normal sprite before rolling drops.
            selfSprite.sprite = CollectionIcon.GetSprite(table.m_SourcesCol);
            for (int i = 0; i < table.m_GetItem.Length; i++)
            {
                // m_GetPro holds chances per ten thousand, aligned by index with m_GetItem and
                // m_GetCount. Random.Range(0, 10000) yields 0 to 9999, so 2500 gives a 25% roll
                // and 10000 always succeeds.
                if (Random.Range(0, 10000) < int.Parse(table.m_GetPro[i]))
                {
                    // Under buff Buff20005, the count is raised by that buff's first effect
                    // parameter and no doubling roll is made, e.g. count 3 plus 2 gives 5.
                    if (GameManager.Instance.PlayerData.NPCBuffID == "Buff20005")
                    {
                        int AddCount = DataGenerateManager<BuffTableGenerate>.GetData("Buff20005").m_effectParam1[0];
                        if (GameManager.Instance.BackpackData.AddItem(table.m_GetItem[i], int.Parse(table.m_GetCount[i]) + AddCount))
                        {
                            GUIData.AddNotifyData(
                                string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                                GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(table.m_GetItem[i]).m_Tid), (int.Parse(table.m_GetCount[i]) + AddCount)));
                            bAddSuccess = true;   
                        }
                    }
                    else
                    {
                        int total = int.Parse(table.m_GetCount[i]);

                        // Doubling roll: with doubleProbaility 30, about 30% of rolls turn a count
                        // of 4 into 8.
                        if (Random.Range(0, 100) < doubleProbaility)
                            total *= 2;

                        Debug.Log(total + " " + doubleProbaility);

                        if (GameManager.Instance.BackpackData.AddItem(table.m_GetItem[i], total))
                        {
                            GUIData.AddNotifyData(
                            string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                            GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(table.m_GetItem[i]).m_Tid), total));
                            bAddSuccess = true;   
                        }
                    }
                }
            }

            //圣诞草
            if (GameManager.Instance.isChristmas)
            {
                // The note of Con0042 is read as "chance;min-max". The drop fires when
                // Random.Range(0, 10000) is at most chance, so 500 gives 501 in 10000. The count
                // comes from Random.Range(min, max), which excludes the integer upper bound, so
                // "1-3" yields 1 or 2. This drop does not set bAddSuccess.
                string[] christmasItem = DataGenerateManager<ConstTableGenerate>.GetData("Con0042").m_Note.Split(';');
                bool isDrop = Random.Range(0, 10000) <= int.Parse(christmasItem[0]);
                int id = Random.Range(int.Parse(christmasItem[1].Split('-')[0]), int.Parse(christmasItem[1].Split('-')[1]));
                if (isDrop && GameManager.Instance.BackpackData.AddItem("Amg101014", id))
                {
                    GUIData.AddNotifyData(
                    string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                    GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData("Amg101014").m_Tid), id));
                }
            }
            
            // Runs after all rolls, so one interaction lowers GHP by at most one.
            SetState(bAddSuccess);
        }
        else if (Info.GHP == 0)
        {
            // Destruction path. Each successful grant of m_DeleteItem lowers DHP, saves, cancels
            // regrowth and despawns; if AddItem fails, the object stays in place.
            if (table.m_IsRemove == 1)
            {
                //保证可摧毁机关的刷新时间是0，并且表现为摧毁后消失是采集的效果
                if (GameManager.Instance.PlayerData.NPCBuffID == "Buff20005")
                {
                    int AddCount = DataGenerateManager<BuffTableGenerate>.GetData("Buff20005").m_effectParam1[0];
                    if (GameManager.Instance.BackpackData.AddItem(table.m_DeleteItem, table.m_DeleteCount + AddCount))
                    {
                        GUIData.AddNotifyData(
                        string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(table.m_DeleteItem).m_Tid), (table.m_DeleteCount + AddCount)));
                        Info.DHP--;
                        GoodItem item;
                        item = GameManager.Instance.BackpackData.GetItem(table.m_DeleteLimit);
                        if(item != null)
                        {
                            if(item.persistence >0)
                            {
                                EquipTableGenerate Item = DataGenerateManager<EquipTableGenerate>.GetData(table.m_DeleteLimit);
                                if(Item.m_Sound !="0")
                                {
                                    AudioPlayManager.PlaySFX2D(Item.m_Sound);
                                }
                            }
                        }
                        GameManager.Instance.CollectionData.SetUseType(landId, Info.UUID, Info.GHP, Info.DHP, System.Convert.ToBoolean(table.m_IsRemove));
                        // Cancels a pending regrowth so it cannot write full counters back for an
                        // object that has just been removed.
                        StopCoroutine("ResetCollection");
                        isPlayerTarget = false;
                        GlobalEvent.DispatchEvent(UIEventType.HiddleCollectionName);       //消失效果
                        HiddleObj();        
                    }
                }
                else
                {
                    // Same doubling roll as the gather path, applied to m_DeleteCount.
                    int total = table.m_DeleteCount;

                    if (Random.Range(0, 100) < doubleProbaility)
                        total *= 2;

                    Debug.Log(total + " " + doubleProbaility);

                    if (GameManager.Instance.BackpackData.AddItem(table.m_DeleteItem, total))
                    {
                        GUIData.AddNotifyData(
                        string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(table.m_DeleteItem).m_Tid), total));
                        Info.DHP--;
                        GameManager.Instance.CollectionData.SetUseType(landId, Info.UUID, Info.GHP, Info.DHP, System.Convert.ToBoolean(table.m_IsRemove));
                        StopCoroutine("ResetCollection");
                        isPlayerTarget = false;
                        GlobalEvent.DispatchEvent(UIEventType.HiddleCollectionName);       //消失效果
                        HiddleObj();
                    }
                }

                //圣诞草
                if (GameManager.Instance.isChristmas)
                {
                    string[] christmasItem = DataGenerateManager<ConstTableGenerate>.GetData("Con0042").m_Note.Split(';');
                    bool isDrop = Random.Range(0, 10000) <= int.Parse(christmasItem[0]);
                    int id = Random.Range(int.Parse(christmasItem[1].Split('-')[0]), int.Parse(christmasItem[1].Split('-')[1]));
                    if (isDrop && GameManager.Instance.BackpackData.AddItem("Amg101014", id))
                    {
                        GUIData.AddNotifyData(
                        string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData("Amg101014").m_Tid), id));
                    }
                }
            }
            else
            {
                // A non-removable object interacted with at zero GHP restarts the regrowth timer
                // and saves its unchanged counters.
                StartCoroutine("ResetCollection");
                GameManager.Instance.CollectionData.SetUseType(landId, Info.UUID, Info.GHP, Info.DHP, System.Convert.ToBoolean(table.m_IsRemove));
            }
        }
    }

    //资源定时重置
    IEnumerator ResetCollection()
    {
        // After m_RebirthTime seconds, the normal sprite returns and CollectionData receives the
        // table's full m_GHP and m_DHP with the flag set to true.
        yield return new WaitForSeconds(table.m_RebirthTime);
        selfSprite.sprite = CollectionIcon.GetSprite(table.m_SourcesCol);
        GameManager.Instance.CollectionData.SetUseType(landId, Info.UUID, table.m_GHP, table.m_DHP, true);
        StopCoroutine("ResetCollection");
    }

    private void InitCollectionSpByType()
    {
        // The depleted sprite comes from m_SourcesColB; the value "0" means none is set, and the
        // fixed sprite "ARE100221" is used instead.
        if (table.m_SourcesColB != "0")
        {
            selfSprite.sprite = CollectionIcon.GetSprite(table.m_SourcesColB);
        }
        else//默认采集之后的形象保护
        {
            selfSprite.sprite = CollectionIcon.GetSprite("ARE100221");
        }
    }
    /// <summary>
    /// For table type 6 the object acts as a trigger: a Player or Enemy entering it gets TrapBuffer
    /// with the first m_GetItem entry.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (table != null && table.m_Type == 6)
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<Player>().TrapBuffer(table.m_GetItem[0]);
            }
            else if (other.CompareTag("Enemy"))
            {
                other.GetComponent<Monster>().TrapBuffer(table.m_GetItem[0]);
            }
        }
    }
    void Update()
    {
        if (isPlayerTarget && table != null)
        {
            if (table.m_Type == 3 || table.m_Type == 4)
            {
                // Sent every frame while targeted, so the label follows the toggle's current world
                // position.
                GlobalEvent.DispatchEvent(UIEventType.ShowCollectionName, GameManager.Instance.GetLanguageByString(table.m_NameId),
                toggle.transform.position);
                showNameTime -= Time.deltaTime;
                // After about three seconds the flag clears and the label is hidden; only a new
                // interaction re-arms it.
                if (showNameTime <= 0)
                {
                    isPlayerTarget = false;
                    GlobalEvent.DispatchEvent(UIEventType.HiddleCollectionName);
                }
            }
        }
    }
    /// <summary>  
    /// 资源对象隐藏
    /// </summary>  
    public void HiddleObj()
    {
        // Despawns only while the pool exists and still counts this transform as spawned, so
        // repeated calls do nothing. this != null skips a destroyed component.
        if (collectionPool != null && this != null && collectionPool.IsSpawned(transform))
        {
            collectionPool.Despawn(transform);
        }
    }

    /// <summary>
    /// Runs on each spawn from the pool. It subscribes to later drop-rate changes, then reads the
    /// current buff of type 12. An index of -1 or 0 leaves doubleProbaility at its previous value.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(BuffType.CollectDropRate, RefreshCollectDropRate, false);
        int index = Utils.GetCurBuffIndexByType(12);
        if(index != -1 && index != 0)
        {
            Debug.Log(index);
            doubleProbaility = System.Convert.ToInt32(GameManager.Instance.player.curBuff.effectParam[index]);
        }
    }

    private void OnDisable()
    {
        // Pairs with OnEnable, so a despawned object stops receiving CollectDropRate events and is
        // not subscribed twice on its next spawn.
        GlobalEvent.RemoveEvent(BuffType.CollectDropRate, RefreshCollectDropRate);
    }

    /// <summary>
    /// Takes the first event argument as the new percent; a call without arguments leaves the value
    /// unchanged.
    /// </summary>
    void RefreshCollectDropRate(params object[] args)
    {
        if (args.Length > 0)
        {
            doubleProbaility = System.Convert.ToInt32(args[0]);
        }
    }
}
