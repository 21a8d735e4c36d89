/*
 * ManualType lists manual categories, and ResItem is one clickable cell that shows a manual entry
 * of one type. InitItem stores the entry, type, owning panel object and window. It marks the cell
 * unexplored unless manual data records the entry, and loads that type's atlas for the icon and
 * name. OnPointerClick later uses these stored values to open the matching tips panel through the
 * window, or, for equipment, through the owning panel's EquipCon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.EventSystems;

public enum ManualType
{
    Collection = 1,
    Monster = 2,
    Equip = 3,
    /// <summary>
    /// Build, NPC and Search follow Equip = 3, so they are 4, 5 and 6; table m_Type values are cast
    /// straight to this enum.
    /// </summary>
    Build,
    NPC,
    Search
}

public class ResItem : MonoBehaviour,IPointerClickHandler
{
    public Image Icon;

    public Text Name;
    public Image isHave;

    public GameObject isExplore;

    private SpriteAtlas resAtlas;

    private GameObject obj;
    private ManualType ManualType;

    private EquipCon EquipCon;
    private ManualTableGenerate manualTable;

    private UIWindowBase UIWindowBase;

    public void InitItem(ManualTableGenerate manual,ManualType type,GameObject mono,UIWindowBase UIWindowBase, EquipCon equipCon = null)
    {
        manualTable = manual;
        ManualType = type;
        obj = mono;
        this.UIWindowBase = UIWindowBase;
        // isExplore is hidden only when manual data exists and maps this key to true; a missing
        // key or false keeps it shown.
        if (GameManager.Instance.manualData != null&& GameManager.Instance.manualData.ManualDic.ContainsKey(manual.m_key)&& GameManager.Instance.manualData.ManualDic[manual.m_key])
        {
            isExplore.SetActive(false);
        }
        else
        {
            isExplore.SetActive(true);
        }
        // The atlas loaded here is kept in resAtlas and handed to the tips on click; Search has no
        // case, so a Search cell gets no icon, name or atlas.
        switch (type)
        {
            case ManualType.Collection:
                resAtlas = ResourceManager.Load<SpriteAtlas>("CollectionIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.Monster:
                resAtlas = ResourceManager.Load<SpriteAtlas>("MonsterIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.Equip:
                resAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                // isHave is shown when the equipped armor's or weapon's goods id, cut at its first
                // '_', equals the entry's first relation id; for example, "1001_2" gives "1001".
                // The weapon is checked only when the armor does not match.
                if (GameManager.Instance.PlayerData.CurEquipItem.goodsId!=null&& GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split('_')[0] == manual.m_RelationId[0])
                {
                    isHave.gameObject.SetActive(true);
                }
                else if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null && GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0] == manual.m_RelationId[0])
                {
                    isHave.gameObject.SetActive(true);
                }
                // Set only for Equip cells; the click handler writes the picked id into it and
                // refreshes.
                this.EquipCon = equipCon;
                break;
            case ManualType.Build:
                resAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.NPC:
                resAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        switch (ManualType)
        {
            case ManualType.Collection:
                BaseTips BaseTips = UIWindowBase.GetGameObject("BaseTips").GetComponent<BaseTips>();
                BaseTips.gameObject.SetActive(true);
                BaseTips.InitTips(manualTable.m_key,resAtlas);
                break;
            case ManualType.Monster:
                MonsterTips MonsterTips = UIWindowBase.GetGameObject("MonsterTips").GetComponent<MonsterTips>();
                MonsterTips.gameObject.SetActive(true);
                MonsterTips.InitTips(manualTable.m_key,resAtlas);
                break;
            case ManualType.Equip:
                // The tips come from the EquipCon on the object passed to InitItem, so an Equip
                // cell needs an owner that carries EquipCon.
                ItemTips ItemTips = obj.GetComponent<EquipCon>().Tips.GetComponent<ItemTips>();
                ItemTips.gameObject.SetActive(true);
                ItemTips.InitTips(DataGenerateManager<ManualTableGenerate>.GetData(manualTable.m_key).m_RelationId[0]);
              
                // Subtype 1 records a weapon pick and any other subtype an equipment pick;
                // RefreshWeapon(null) then runs in both cases.
                if (manualTable.m_Subtype == 1)
                {
                    EquipCon.clickWeaponId = manualTable.m_RelationId[0];
                }
                else
                {
                    EquipCon.clickEquipId = manualTable.m_RelationId[0];
                }

                EquipCon.RefreshWeapon(null);
                break;
            case ManualType.Build:
                BuildTips BuildTips = UIWindowBase.GetGameObject("BuildTips").GetComponent<BuildTips>();
                BuildTips.gameObject.SetActive(true);
                BuildTips.InitTips(manualTable.m_key,resAtlas);
                break;
            case ManualType.NPC:
                NPCTips NPCTips = UIWindowBase.GetGameObject("NPCTips").GetComponent<NPCTips>();
                NPCTips.gameObject.SetActive(true);
                // NPC cells pass the first relation id as the NPC table key and m_TK1Id as the
                // description text id.
                NPCTips.InitData(manualTable.m_RelationId[0],resAtlas,manualTable.m_TK1Id);
                break;
        }
    }
}
