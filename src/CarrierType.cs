/// <summary>
/// Where goods taken out of the carrier go.
/// </summary>
public enum CarrierType
{
    MoveToBackpack,
    MoveToWarehouse,
    Delete,
}
