/*
 * Drives the booted game through shell lines (clicks, typing, waits and "server" messages keyed by
 * actionId) to check friends and visits, mail, renaming, disconnects and heartbeats, account
 * sign-in, server notices and the GM window. Each test starts from GameTest's boot, acts through
 * UI element paths, then checks both the requests the game server received and the resulting UI
 * and GameManager state. Windows are read from UIManager.s_UIs, so a window counts as open while
 * its name is a key there. Tests that stop the server restart it in a finally block so a failed
 * assertion cannot leave it stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Friends and visits, email, renaming, the connection, server notices and the GM window.
/// </summary>
public class FriendsTests : GameTest
{
    /// <summary>
    /// Reply 10032 with one friend (Bob, uuid 7), one applicant (Cat, 9) and one visitor (Ann, 8).
    /// FriendRequestsDeletesAndBadIds appends a visitor by replacing the exact closing text
    /// "\"visitorTime\":1700000000}]}", so that tail must stay unchanged.
    /// </summary>
    const string Lists = "{\"actionId\":\"10032\",\"lastOpenTime\":0,\"friendTime\":0,\"waitTime\":0," +
        "\"friends\":[{\"uuid\":7,\"name\":\"Bob\",\"lifeTime\":100,\"offlineTime\":100}]," +
        "\"applyFriends\":[{\"uuid\":9,\"name\":\"Cat\",\"lifeTime\":10,\"visitorTime\":1700000000}]," +
        "\"visitorFriends\":[{\"uuid\":8,\"name\":\"Ann\",\"lifeTime\":50,\"visitorTime\":1700000000}]}";

    /// <summary>
    /// Reply 10092 with two mails: e1 is unread and unclaimed with the attachment pair
    /// "Amg101012",5, and e2 is read, claimed and empty. Other tests replace that pair and slice e1
    /// out between "{\"emailId\":\"e1\"" and ",{\"emailId\":\"e2\"", so those markers must stay.
    /// </summary>
    const string Mails = "{\"actionId\":\"10092\",\"emails\":[" +
        "{\"emailId\":\"e1\",\"emailName\":\"欢迎\",\"emailContent\":\"你好\",\"emailEnName\":\"Welcome\",\"emailEnContent\":\"Hello\"," +
        "\"items\":[\"Amg101012\",5],\"readStatus\":false,\"status\":false,\"createTime\":\"1700000000\"}," +
        "{\"emailId\":\"e2\",\"emailName\":\"通知\",\"emailContent\":\"内容\",\"emailEnName\":\"News\",\"emailEnContent\":\"Body\"," +
        "\"items\":[],\"readStatus\":true,\"status\":true,\"createTime\":\"1700000000\"}]}";

    /// <summary>
    /// Takes the first instance registered under the name, so the window must already be open;
    /// check with IsOpen first when unsure.
    /// </summary>
    static UIWindowBase Window(string name)
    {
        return UIManager.s_UIs[name][0];
    }

    /// <summary>
    /// A name maps to a list of instances, which is why ServerNotices uses Assert.Single to check
    /// that only one message box was opened.
    /// </summary>
    static bool IsOpen(string window)
    {
        return UIManager.s_UIs.ContainsKey(window);
    }

    static string Text(string element)
    {
        return Shell.Element(element).GetComponent<Text>().text;
    }

    static string Lang(string key)
    {
        return GameManager.Instance.GetLanguageByString(key);
    }

    /// <summary>
    /// The HUD shows that notice within a few seconds (notices take turns).
    /// </summary>
    static void SeesNotice(string key)
    {
        // Polls at most 100 times 0.05 s, about 5 s of game time, and stops early on a match. The
        // final Assert reports the expected and shown texts when the notice never arrives.
        for (int i = 0; i < 100 && Text("MainUiWindow/NoticeText") != Lang(key); i++)
        {
            Shell.Wait(0.05f);
        }
        Assert.Equal(Lang(key), Text("MainUiWindow/NoticeText"));
    }

    /// <summary>
    /// debug true starts the debug app mode, which is the only mode that shows the GM button Gm
    /// clicks.
    /// </summary>
    void Play(bool debug = false)
    {
        EnterGame(debug: debug);
    }

    [Fact]
    public void FriendsListsAnswerSearchInviteAndVisit()
    {
        // Debug mode is needed for the GM window, and without the supply box the visit below is
        // refused.
        Play(true);
        // The tutorial's supply box, which a visit needs, from the GM window.
        Gm("Amg401000+1+1");
        Run("click MainUiWindow/FriendBtn");
        // Opening the window sends 10031, and the Lists reply is what fills the tabs.
        WaitForRequest("10031");
        Run("server " + Lists);
        Assert.Equal("Visitors: 1", Text("FriendWindow/VisitorCountText"));
        Assert.Equal("Ann", Text("FriendWindow/VisitorName"));
        // The first page request asks for page 0.
        Assert.Equal(0L, LastRequest("10109")["page"]);

        // A request accepted: the server's answer moves Cat to the friends.
        Run("click FriendWindow/Requests", "click FriendWindow/ToBePassedBtn", "wait 0.5");
        // count 2 waits for the second 10109, which is sent on switching to the requests tab, and
        // that one asks for page 3.
        Assert.Equal(3L, LastRequest("10109", 2)["page"]);
        Assert.Equal(9L, LastRequest("10037")["playerId"]);
        // ToBePassedBtn sends isAgree 0, and CancelBtn sends 1 in the next test, so 0 is the
        // agreeing answer here.
        Assert.Equal(0L, LastRequest("10037")["isAgree"]);
        // The answer names Cat (9) as askerId, so the friend count goes from 1 to 2.
        Run("server {\"actionId\":\"10038\",\"isAgree\":0,\"playerId\":10001,\"askerId\":9,\"visitorTime\":1700000001}");
        Run("click FriendWindow/Friends");
        Assert.Equal("Friends: 2", Text("FriendWindow/VisitorCountText"));

        // A search by id, and an invitation to the player found.
        Run("click FriendWindow/Invite", "type FriendWindow/InputField 42", "click FriendWindow/SearchBtn");
        WaitForRequest("10033");
        Run("server {\"actionId\":\"10034\",\"playerId\":42,\"name\":\"Zed\",\"lifeTime\":3000}");
        Assert.Equal("Zed", Window("FriendWindow").GetGameObject("SearchVisitorItem").GetComponent<VisitorItem>().VisitorName.text);
        Run("click FriendWindow/SendInvitationBtn");
        WaitForRequest("10035");
        Assert.Equal(42L, LastRequest("10035")["playerId"]);

        // A visit to Bob's camp, then home again to the own camp as it was.
        int items = GameManager.Instance.BackpackData.Items().Values.Sum(item => item.goodsCount);
        Run("click FriendWindow/Friends", "click FriendWindow/VisitorBtn");
        WaitForRequest("10041");
        Assert.Equal(7L, LastRequest("10041")["playerId"]);
        // 10042 confirms the visit and 10020 delivers the visited camp's data as an empty object.
        // The wait gives the scene time to switch.
        Run("server {\"actionId\":\"10042\",\"playerId\":7}", "server {\"actionId\":\"10020\",\"data\":\"{}\"}", "wait 1");
        Assert.False(IsOpen("FriendWindow"));
        Assert.False(GameManager.Instance.isSelfStar);
        // While away exactly one object carries the OtherPlayer tag, and the HUD root is hidden.
        Assert.Single(GameObject.FindGameObjectsWithTag("OtherPlayer"));
        Assert.False(Window("MainUiWindow").GetGameObject("root").activeSelf);
        Run("click MainUiWindow/GetHomeBtn", "wait 1");
        Assert.True(GameManager.Instance.isSelfStar);
        Assert.Empty(GameObject.FindGameObjectsWithTag("OtherPlayer"));
        Assert.True(Window("MainUiWindow").GetGameObject("root").activeSelf);
        Assert.Equal(items, GameManager.Instance.BackpackData.Items().Values.Sum(item => item.goodsCount));
        // The box given through the GM window still counts as held after the return.
        Assert.True(GameManager.Instance.GuideData.IsHaveBox);
    }

    [Fact]
    public void FriendRequestsDeletesAndBadIds()
    {
        // No debug mode means no GM window and so no supply box, which makes the visit below
        // refused.
        Play();
        // A visitor listed twice is kept once.
        Run("click MainUiWindow/FriendBtn", "server " + Lists.Replace("\"visitorTime\":1700000000}]}",
            "\"visitorTime\":1700000000},{\"uuid\":8,\"name\":\"Ann\",\"lifeTime\":60,\"visitorTime\":1700000005}]}"));
        // The appended entry repeats uuid 8 with another lifeTime and time, yet the count stays 1.
        Assert.Equal("Visitors: 1", Text("FriendWindow/VisitorCountText"));

        // A request from oneself only tells so; one from another player joins the open requests tab.
        Run("click FriendWindow/Requests", "click FriendWindow/CancelBtn");
        WaitForRequest("10037");
        // CancelBtn answers the same applicant with isAgree 1.
        Assert.Equal(1L, LastRequest("10037")["isAgree"]);
        Run("server {\"actionId\":\"10038\",\"isAgree\":1,\"playerId\":9}");
        Assert.Empty(GameManager.Instance.friendData.FriendDic[(int)FriendType.Wait]);
        // playerId 10001 is the booted player's own id (the same id the reconnect and account
        // tests expect), so only a notice follows and the wait list stays empty.
        Run("server {\"actionId\":\"10036\",\"result\":true,\"playerId\":10001,\"name\":\"Me\",\"lifeTime\":1,\"visitorTime\":1}");
        SeesNotice("Friend_10028");
        Assert.Empty(GameManager.Instance.friendData.FriendDic[(int)FriendType.Wait]);
        // A request from player 11 fills the open requests tab and sets its new-request counter to
        // 1.
        Run("server {\"actionId\":\"10036\",\"result\":true,\"playerId\":11,\"name\":\"Dan\",\"lifeTime\":1,\"visitorTime\":1800000000}");
        Assert.Equal("Dan", Text("FriendWindow/VisitorName"));
        Assert.Equal("1", Text("FriendWindow/WaitNewText"));

        // An id that is not a number is not searched for.
        Run("click FriendWindow/Invite", "type FriendWindow/InputField abc", "click FriendWindow/SearchBtn", "wait 0.5");
        // Requested counts every request since boot, so any 10033 at all would fail this check.
        Assert.False(Requested("10033"));

        // Deleting a friend asks first; the server's answer takes him off the list.
        Run("click FriendWindow/Friends", "click FriendWindow/DeleteBtn", "wait 0.5");
        Assert.Equal("Remove Bob from your friends?", Text("MessageBoxWindow/Infotext"));
        Assert.False(Requested("10039"));
        // In this box CancleBtn is the button that leads to the 10039 delete request.
        Run("click MessageBoxWindow/CancleBtn");
        WaitForRequest("10039");
        Run("server {\"actionId\":\"10040\",\"playerId\":7}");
        Assert.Empty(GameManager.Instance.friendData.FriendDic[(int)FriendType.Friend]);

        // Without the tutorial's box there is no visit; the window closes.
        Run("click FriendWindow/Visitors", "click FriendWindow/VisitorBtn", "wait 0.5");
        // No 10041 is sent, and the player stays in the own camp.
        Assert.False(Requested("10041"));
        Assert.True(GameManager.Instance.isSelfStar);
        Run("click FriendWindow/CloseBtn", "wait 1");
        Assert.False(IsOpen("FriendWindow"));
    }

    [Fact]
    public void MailReadClaimAndDelete()
    {
        Play();
        // The 10092 message alone leaves EmailWindow open, which the lookups below rely on.
        Run("server " + Mails);
        EmailItem[] rows = Window("EmailWindow").GetGameObject("EmailContent").GetComponentsInChildren<EmailItem>();
        // The English name fields are the ones shown.
        Assert.Equal(new[] { "Welcome", "News" }, rows.Select(row => row.EmailName.text));
        // ReadImg marks the unread mail e1.
        Assert.True(rows[0].ReadImg.activeSelf);

        // Reading: the server marks it read.
        Run("click EmailWindow/Welcome");
        // Opening a mail sends the read request 10097.
        WaitForRequest("10097");
        Assert.Equal("Hello", Text("EmailWindow/EmailConText"));
        // The attachment Amg101012 is listed by its display name.
        Assert.Equal("Gold", Window("EmailWindow").GetGameObject("RewardContent").GetComponentInChildren<GoodsItem>().nameText.text);
        Run("server {\"actionId\":\"10098\",\"emailId\":\"e1\",\"readStatus\":true,\"status\":false}");
        // The row object read before the reply is updated in place, so its ReadImg hides.
        Assert.False(rows[0].ReadImg.activeSelf);

        // Claiming the attachment, then deleting the mail.
        Run("click EmailWindow/GetBtn");
        WaitForRequest("10095");
        Run("server {\"actionId\":\"10096\",\"emailId\":\"e1\",\"readStatus\":true,\"status\":true}");
        // A reply with status true turns the claim button text to Claimed.
        Assert.Equal("Claimed", Text("EmailWindow/GetText"));
        Run("click EmailWindow/DeleteBtn");
        WaitForRequest("10099");
        Run("server {\"actionId\":\"10100\",\"emailId\":\"e1\"}");
        // After 10100 the content panel hides and only e2 stays in the list.
        Assert.False(Window("EmailWindow").GetGameObject("Content").activeSelf);
        Assert.Equal(new[] { "News" }, Window("EmailWindow").GetGameObject("EmailContent").GetComponentsInChildren<EmailItem>().Select(row => row.EmailName.text));

        // New mail joins the list; closing keeps the new-mail flag while one is unread.
        Run("server {\"actionId\":\"10094\",\"email\":" + Mails.Substring(Mails.IndexOf("{\"emailId\":\"e1\""), Mails.IndexOf(",{\"emailId\":\"e2\"") - Mails.IndexOf("{\"emailId\":\"e1\"")).Replace("e1", "e3") + "}");
        Assert.Equal(2, Window("EmailWindow").GetGameObject("EmailContent").GetComponentsInChildren<EmailItem>().Length);
        Run("click EmailWindow/CloseBtn", "wait 1");
        Assert.False(IsOpen("EmailWindow"));
        // e3 arrives unread, so the new-mail flag stays set after closing.
        Assert.True(GameManager.Instance.isHaveEmail);
    }

    [Fact]
    public void MailClaimNeedsRoomAndDeleteAsksFirst()
    {
        Play();
        // The attachment becomes 100 of Amg100007, more than the backpack can take.
        Run("server " + Mails.Replace("\"Amg101012\",5", "\"Amg100007\",100"));
        // Too many items for the backpack: refused.
        Run("click EmailWindow/Welcome", "click EmailWindow/GetBtn", "wait 0.5");
        SeesNotice("MessageBox_10003");
        Assert.False(Requested("10095"));

        // An unclaimed attachment: deleting asks first.
        Run("click EmailWindow/DeleteBtn", "wait 0.5");
        // An unclaimed attachment makes delete ask Email_10003 first, and SureBtn confirms it.
        Assert.Equal(Lang("Email_10003"), Text("MessageBoxWindow/Infotext"));
        Assert.False(Requested("10099"));
        Run("click MessageBoxWindow/SureBtn");
        WaitForRequest("10099");

        // A claimed one sends no second claim.
        Run("server {\"actionId\":\"10096\",\"emailId\":\"e1\",\"readStatus\":true,\"status\":true}", "click EmailWindow/GetBtn", "wait 0.5");
        Assert.False(Requested("10095"));
    }

    [Fact]
    public void RenameIsFreeFirstThenCosts()
    {
        Play();
        // The player panel (a tap on the HP bar) holds the rename button.
        Run("click MainUiWindow/HP");
        // Before the first rename the panel shows the free-rename text.
        Assert.Equal(Lang("MessageBox_10034"), Text("MainUiWindow/ChangeNameFreeText"));
        Run("click MainUiWindow/ChangeNameBtn", "wait 1", "type ChangeNameWindow/EnterInputField Tommy", "click ChangeNameWindow/ChangeNameBtn");
        WaitForRequest("10023");
        Assert.Equal("Tommy", LastRequest("10023")["name"]);
        Run("server {\"actionId\":\"10024\",\"name\":\"Tommy\"}", "wait 1");
        Assert.False(IsOpen("ChangeNameWindow"));
        Assert.Equal("Tommy", GameManager.Instance.name);
        Assert.Equal("Name: Tommy", Text("MainUiWindow/PlayerNameText"));
        // After 10024 the free label hides and the next rename costs 50.
        SeesNotice("Name_10007");
        Assert.False(Window("MainUiWindow").GetGameObject("ChangeNameFreeText").activeSelf);
        Assert.Equal("50", Text("MainUiWindow/ChangeNameCostText"));
    }

    [Fact]
    public void RenameRefusesBadNames()
    {
        Play();
        Run("click MainUiWindow/HP", "click MainUiWindow/ChangeNameBtn", "wait 1", "click ChangeNameWindow/ChangeNameBtn");
        // Refused in a row, the notices take turns of 1.8 s; the third, past its 3 s before its
        // turn, is dropped unread.
        Run("type ChangeNameWindow/EnterInputField Abcdefg", "click ChangeNameWindow/ChangeNameBtn",
            "type ChangeNameWindow/EnterInputField A b!", "click ChangeNameWindow/ChangeNameBtn",
            "type ChangeNameWindow/EnterInputField Abcdefg", "click ChangeNameWindow/ChangeNameBtn");
        Assert.Equal(Lang("Name_10005"), Text("MainUiWindow/NoticeText"));
        Run("wait 2");
        Assert.Equal(Lang("Name_10006"), Text("MainUiWindow/NoticeText"));
        Run("wait 2.5");
        // By about 4.5 s the second notice's turn is over and the third has expired, so the text
        // is empty.
        Assert.Equal("", Text("MainUiWindow/NoticeText"));
        Assert.False(Requested("10023"));
        // The server refuses a taken name, or a paid rename without the diamonds.
        Run("server {\"actionId\":\"20006\",\"errorId\":9}");
        SeesNotice("Name_10008");
        Run("server {\"actionId\":\"20006\",\"errorId\":10}");
        SeesNotice("Notice_10006");
        Assert.True(IsOpen("ChangeNameWindow"));
        Run("click ChangeNameWindow/CloseBtn", "wait 1");
        Assert.False(IsOpen("ChangeNameWindow"));
    }

    [Fact]
    public void LostConnectionReconnects()
    {
        Play();
        try
        {
            // Stopping the server opens DisconnectWindow and clears Begin.
            Run("server stop", "wait 1");
            Assert.True(IsOpen("DisconnectWindow"));
            Assert.False(GameManager.Instance.Begin);
            // Confirming starts retrying, which hides the manual panel while tries are pending.
            Run("click DisconnectWindow/ConfirmBtn", "server start");
            Assert.False(Window("DisconnectWindow").GetGameObject("ManualConnectionBG").activeSelf);
            // The retry gets through and the player is announced again.
            WaitForRequest("10107");
            // The reconnect request carries the player's id 10001, and its 10108 answer closes the
            // window and sets Begin again.
            Assert.Equal(10001L, LastRequest("10107")["playerId"]);
            Run("server {\"actionId\":\"10108\"}", "wait 1");
            Assert.False(IsOpen("DisconnectWindow"));
            Assert.True(GameManager.Instance.Begin);
        }
        finally
        {
            Scene.GameServer.Start();
        }
    }

    [Fact]
    public void HeartbeatRetriesAndGivingUp()
    {
        Play();
        // Waiting 15 s lets a heartbeat 10003 go out first, so the connection is known to be live
        // before the stop.
        Run("wait 15");
        WaitForRequest("10003");
        try
        {
            // Three tries (2 s, 10 s, 18 s), then the manual panel again and no more tries.
            Run("server stop", "wait 1", "click DisconnectWindow/ConfirmBtn", "wait 17");
            // At 18 s after confirming (1 + 17), the third try has not failed yet, so the manual
            // panel stays hidden until 2 s later.
            Assert.False(Window("DisconnectWindow").GetGameObject("ManualConnectionBG").activeSelf);
            Run("wait 2");
            Assert.True(Window("DisconnectWindow").GetGameObject("ManualConnectionBG").activeSelf);
            Assert.False(NetworkDataManager.Instance.IsInvoking("Connect"));
            // Giving up goes back to the title.
            Run("click DisconnectWindow/CancelBtn", "wait 2");
            Assert.True(IsOpen("LoginWindow"));
            Assert.False(IsOpen("MainUiWindow"));
            Assert.False(IsOpen("DisconnectWindow"));
            // Back at the title, Begin is true and only LoginWindow is open.
            Assert.True(GameManager.Instance.Begin);
        }
        finally
        {
            Scene.GameServer.Start();
        }
    }

    [Fact]
    public void AccountTakesTheCloudSaveIntoTheGame()
    {
        // Boot alone stops at the title with the account panel showing the default name
        // Player10001.
        Boot();
        Assert.Equal("Player10001", Text("AccountWindow/NameText"));
        Assert.Equal("10001", Text("AccountWindow/IdText"));
        Run("click AccountWindow/SureBtn");
        WaitForRequest("10019");
        WaitForRequest("10021");
        // The save travels as a JSON string inside the message, escaped twice, and its Gold value
        // lands in RecordManager as 7.
        Run("server {\"actionId\":\"10020\",\"data\":\"{\\\"StartPlayerData\\\":{\\\"Gold\\\":7}}\"}");
        Assert.Equal(7f, RecordManager.GetFloatRecord("StartPlayerData", "Gold", 0));
        // An empty collection reply lets sign-in finish, and the wait covers the switch into the
        // game.
        Run("server {\"actionId\":\"10022\",\"collectionData\":\"\"}", "wait 3");
        Assert.False(IsOpen("AccountWindow"));
        Assert.False(IsOpen("LoginWindow"));
        Assert.True(IsOpen("MainUiWindow"));
    }

    [Fact]
    public void AccountMessages()
    {
        Boot();
        Run("server {\"actionId\":\"10016\",\"isMG\":\"True\"}");
        // The flag is the inverse of isMG: "True" clears IsMGRecharge and "False" sets it.
        Assert.False(GameManager.Instance.IsMGRecharge);
        Run("server {\"actionId\":\"10016\",\"isMG\":\"False\"}");
        Assert.True(GameManager.Instance.IsMGRecharge);

        // Signed out by the server: the panel empties.
        Run("server {\"actionId\":\"10018\",\"code\":7}", "server {\"actionId\":\"10018\",\"code\":8}");
        Assert.False(Window("AccountWindow").GetGameObject("AccountPanel").activeSelf);
        Assert.Equal("", Window("AccountWindow").GetText("NameText").text);
        List<string> notices = new List<string>();
        // Drains the notification queue until it returns null; the two sign-out codes leave three
        // notices in the order checked.
        for (string notice; (notice = GUIData.GetNotifyData_Attr()) != null;)
        {
            notices.Add(notice);
        }
        Assert.Equal(new[] { Lang("Login_10025"), Lang("Login_10023"), Lang("Login_10024") }, notices);
    }

    [Fact]
    public void ServerNotices()
    {
        Play();
        // (The GM button is there in the debug app mode only.)
        Assert.False(Window("MainUiWindow").GetGameObject("GM").activeSelf);
        Run("server {\"actionId\":\"20002\",\"diamond\":30}");
        Assert.Equal(30, GameManager.Instance.Diamond);
        Run("server {\"actionId\":\"20006\",\"errorId\":2}");
        SeesNotice("Login_10002");
        int room = GameManager.Instance.BackpackData.AllChequerCount;
        // Together, num 0 and num 1 add 10 backpack slots.
        Run("server {\"actionId\":\"20010\",\"num\":0}", "server {\"actionId\":\"20010\",\"num\":1}");
        Assert.Equal(room + 10, GameManager.Instance.BackpackData.AllChequerCount);

        // Red dots for friends and mail.
        Run("server {\"actionId\":\"20012\",\"friend\":1,\"email\":1}");
        Assert.True(Window("MainUiWindow").GetGameObject("FriendDian").activeSelf);
        Assert.True(GameManager.Instance.isHaveEmail);
        // A message without an email field leaves the mail flag set.
        Run("server {\"actionId\":\"20012\",\"friend\":0}");
        Assert.False(Window("MainUiWindow").GetGameObject("FriendDian").activeSelf);
        Assert.True(GameManager.Instance.isHaveEmail);

        // A new version: the update box, once.
        Run("server {\"actionId\":\"20016\",\"version\":\"" + Application.version + "\"}");
        Assert.False(IsOpen("MessageBoxWindow"));
        Run("server {\"actionId\":\"20016\",\"version\":\"9.9\"}", "server {\"actionId\":\"20016\",\"version\":\"9.9\"}");
        Assert.Equal(string.Format(Lang("Notice_10012"), "9.9"), Text("MessageBoxWindow/Infotext"));
        // Two announcements of 9.9 still open only one box, and closing it records 9.9 as
        // versionName.
        Assert.Single(UIManager.s_UIs["MessageBoxWindow"]);
        Run("click MessageBoxWindow/CancleBtn", "wait 1");
        Assert.Equal("9.9", GameManager.Instance.versionName);
    }

    [Fact]
    public void GmCommandsInDebugMode()
    {
        Play(true);
        // "id+count+..." adds count items, here 3 of Amg100007, and TiShi shows the success text.
        Run("click MainUiWindow/GM", "wait 1", "type GMWindow/InputField Amg100007+3+1", "click GMWindow/OK");
        Assert.Equal("成功", Text("GMWindow/TiShi"));
        Assert.Equal(3, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        int maxHp = GameManager.Instance.PlayerData.MaxHP;
        // This command form raises both MaxHP and HP by 20.
        Run("type GMWindow/InputField 扩血+20", "click GMWindow/OK");
        Assert.Equal(maxHp + 20, GameManager.Instance.PlayerData.MaxHP);
        Assert.Equal(maxHp + 20, GameManager.Instance.PlayerData.HP);
        // A bare number sets the player's NavMeshAgent speed.
        Run("type GMWindow/InputField 12", "click GMWindow/OK");
        Assert.Equal(12f, GameManager.Instance.player.navMeshAgent.speed);
        Run("click GMWindow/Close", "wait 1");
        Assert.False(IsOpen("GMWindow"));
    }

    [Fact]
    public void GmRefusesBadCommands()
    {
        Play(true);
        // An unknown item id and an unrecognised command each give their own TiShi text.
        Run("click MainUiWindow/GM", "wait 1", "type GMWindow/InputField nothing+1+1", "click GMWindow/OK");
        Assert.Equal("没有该物品", Text("GMWindow/TiShi"));
        Run("type GMWindow/InputField 攻击+5", "click GMWindow/OK");
        Assert.Equal("格式不对", Text("GMWindow/TiShi"));
        // With 3 as the last part, no Amg100007 is added.
        Run("type GMWindow/InputField Amg100007+1+3", "click GMWindow/OK");
        Assert.Equal(0, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
    }
}
