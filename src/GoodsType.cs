/// <summary>
/// Item categories, cast from ItemTable.m_Type. The backpack tabs are 1 Base, 2 Food, 3 Weapon and
/// 4 Equip: types 1 and 2 stack, 3 and 4 are kept one entry per unit (BackpackData.AddItem). The
/// carrier names the same stacking and per-unit pairs resource/textBook and firearms/tool, and
/// gemstones are the special resources of type -1.
/// </summary>
public enum GoodsType
{
    gemstone = -1,
    Base = 1,
    Food = 2,
    Weapon = 3,
    Equip = 4,
    resource = Base,
    textBook = Food,
    firearms = Weapon,
    tool = Equip,
}
