using System.Collections.Generic;
using UnityEngine;
using WebSocketSharp;

/// <summary>
/// Heartbeat of the game server connection, started by WebworkManager.InitHeartBeat after login:
/// while connected it sends action 10003 with the player id every Seconds seconds (the server's
/// 10004 answer needs no handling).
/// </summary>
public class HeartNetwork : MonoBehaviour
{
    public int Seconds;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < Seconds)
        {
            return;
        }
        timer = 0;
        if (WebworkManager.webSocket != null && WebworkManager.webSocket.ReadyState == WebSocketState.Open)
        {
            WebworkManager.GetInstance().SendMsg(new Dictionary<string, object>
            {
                { "actionId", "10003" },
                { "playerId", GameManager.Instance.playerId },
            });
        }
    }
}
