/// <summary>
/// Opening or refreshing this window runs no code of its own.
/// </summary>
public class SeikoWindow : UIWindowBase
{
    public override void OnOpen()
    {
    }

    public override void OnRefresh()
    {
    }
}
