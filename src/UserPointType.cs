/// <summary>
/// Further point types sent with action 11001, numbered as their names say.
/// </summary>
public enum UserPointType
{
    UserDataDianType_119 = 119,
    UserDataDianType_915 = 915,
}
