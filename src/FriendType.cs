/// <summary>
/// Friend list kinds, the keys of FriendData.FriendDic. The numbers match the server's list
/// types: FriendWindow asks GetNewCount(0) for visitors, 1 for friends and 3 for waiting requests.
/// </summary>
public enum FriendType
{
    Visitor = 0,
    Friend = 1,
    Invitation = 2,
    Wait = 3,
}
