/// <summary>
/// ItemTable type of special resources (oxygen, power, water, people ...), which are kept in
/// SpecialResourceData instead of the backpack; BackpackData tests the same type as -1.
/// </summary>
public enum ItemType
{
    SpecialResources = -1,
}
