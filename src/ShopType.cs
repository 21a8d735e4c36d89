/// <summary>
/// Shop tab; Normal is the sell view the shop opens on.
/// </summary>
public enum ShopType
{
    Normal,
    Good,
    Money,
    Diamond,
    Serve,
}
