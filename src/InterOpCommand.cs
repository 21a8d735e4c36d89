/// <summary>
/// Native host purchase commands, the RechargTable service types sent with
/// F_SendUWP_TestOtherThread. Service type 2 fills the shop's service tab and is answered with
/// BuySuccessBack(2).
/// </summary>
public enum InterOpCommand
{
    BuySpeaqialService = 2,
    ExpandBackpack = 3,
}
