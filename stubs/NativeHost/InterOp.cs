// Stand-in for InterOp (the native Android/iOS host bridge the game was embedded in): a plain stand-in of the host.
using System;
using UnityEngine;

/// <summary>
/// The host side of the bridge. Each request is logged and answered as the host would: a login
/// (type 0) answers through the game's callback with message 0 "userId=&lt;UserId&gt;"; a purchase
/// (types 1 and 2, RechargTable.ServiceType) is never paid, so the host only reports its payment
/// screen closed (message 8) and no success is ever sent; other types (5 banner ...) only log.
/// A test delivers any other host message itself with Answer.
/// </summary>
public static class InterOp
{
    /// <summary>The user id the host's login hands back.</summary>
    public static string UserId = "10001";

    private static Func<int, string, string> onNativeMessage;

    /// <summary>Keeps the game's callback for host messages.</summary>
    public static void Init(Func<int, string, string> onNativeMessage)
    {
        InterOp.onNativeMessage = onNativeMessage;
    }

    public static void SendMessageToNative(int type, string msg)
    {
        Debug.Log(string.Format("InterOp: host request {0} \"{1}\"", type, msg));
        if (type == 0)
        {
            Answer(0, "userId=" + UserId);
        }
        else if (type == 1 || type == 2)
        {
            // Purchase: nothing is paid; the host closes its payment screen.
            Debug.Log("InterOp: purchase not paid");
            Answer(8, "unpaid");
        }
    }

    /// <summary>
    /// Delivers a host message to the game's callback (on the caller's thread, as the host does)
    /// and returns the game's reply; null when the game has not called Init.
    /// </summary>
    public static string Answer(int messageID, string message)
    {
        Debug.Log(string.Format("InterOp: host message {0} \"{1}\"", messageID, message));
        Func<int, string, string> callback = onNativeMessage;
        return callback == null ? null : callback(messageID, message);
    }
}
