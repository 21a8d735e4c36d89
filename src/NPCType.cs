/// <summary>
/// NPC kinds, cast from NPCTable.m_NpcType. Types 1 and 2 are the visiting NPCs that arrive with a
/// Dormitory (MainUiWindow.GetNPC type 1); type 3 is the wandering native that can be recruited
/// (GetNPC type 3). GameManager.CreateNatives names the visitors ToBuy and Siege while
/// AboriginalNatives names the same two Shopkeeper and Preachers, so those names share values.
/// </summary>
public enum NPCType
{
    Wander,
    Shopkeeper = 1,
    Preachers = 2,
    Aboriginal = 3,
    Follow,
    ToBuy = Shopkeeper,
    Siege = Preachers,
}
