using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WebSocketSharp;

/// <summary>
/// WebSocket client of the game server. Requests go out as JSON objects carrying an "actionId";
/// each server message is a JSON object whose "actionId" names it. Messages and connection changes
/// arrive on the socket's threads, so they are queued and handed to the game in Update: messages
/// as "InputNetworkMessageEvent" keyed by their actionId, connection changes as
/// "InputNetworkConnectStatusEvent". The server addresses are the settings in
/// Resources/Settings/Server.txt (key=value lines).
/// </summary>
public class WebworkManager : MonoBehaviour
{
    public static WebSocket webSocket;

    private static WebworkManager instance;

    /// <summary>
    /// Received messages (Dictionary) and connection changes (NetworkState) in arrival order.
    /// </summary>
    private static readonly Queue<object> events = new Queue<object>();

    /// <summary>
    /// Set while ConenctNet brings a lost connection back, until it is open again.
    /// </summary>
    private static bool reconnecting;

    /// <summary>
    /// Address of the game server (ws://host:port/), setting GameServer.
    /// </summary>
    public static string GameServerUrl
    {
        get { return ReadSetting("GameServer"); }
    }

    /// <summary>
    /// Address of the login servlet (http://host:port/...), setting LoginServer.
    /// </summary>
    public static string LoginServerUrl
    {
        get { return ReadSetting("LoginServer"); }
    }

    /// <summary>
    /// Address of the save server (http://host:port/), setting SaveServer.
    /// </summary>
    public static string SaveServerUrl
    {
        get { return ReadSetting("SaveServer"); }
    }

    public static WebworkManager GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("WebworkManager");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<WebworkManager>();
            // Whatever a previous manager left undelivered belongs to its connection.
            lock (events)
            {
                events.Clear();
            }
        }
        return instance;
    }

    /// <summary>
    /// Opens a new connection to the game server, dropping any earlier one and its pending
    /// messages. Connecting waits for the handshake; a failure shows as a closed socket.
    /// </summary>
    public void NetInit()
    {
        CloseSocket();
        lock (events)
        {
            events.Clear();
        }
        reconnecting = false;
        webSocket = new WebSocket(GameServerUrl);
        webSocket.Log.Output = (data, file) => Debug.Log("WebSocket: " + data.Message.Split('\n')[0]);
        webSocket.OnOpen += OnOpen;
        webSocket.OnClose += OnClose;
        webSocket.OnMessage += OnMessage;
        webSocket.Connect();
    }

    /// <summary>
    /// Reconnects the socket when it is not open. Once it is back (handed on in Update), the player
    /// is announced again (NetworkDataManager.Reconnection, 10107); the server's 10108 ends the
    /// disconnect prompt.
    /// </summary>
    public void ConenctNet()
    {
        if (webSocket == null)
        {
            NetInit();
            return;
        }
        if (webSocket.ReadyState != WebSocketState.Open && webSocket.ReadyState != WebSocketState.Connecting)
        {
            reconnecting = true;
            webSocket.Connect();
        }
    }

    /// <summary>
    /// Sends a request as JSON. Without an open connection it is dropped with a log line.
    /// </summary>
    public void SendMsg(Dictionary<string, object> dic)
    {
        string json = JsonConvert.SerializeObject(dic);
        if (webSocket == null || webSocket.ReadyState != WebSocketState.Open)
        {
            Debug.Log("WebworkManager: not connected, not sent: " + json);
            return;
        }
        try
        {
            webSocket.Send(json);
        }
        catch (InvalidOperationException e)
        {
            // The connection closed in between.
            Debug.Log("WebworkManager: " + e.Message + ", not sent: " + json);
        }
    }

    /// <summary>
    /// Tells the listeners of "InputNetworkConnectStatusEvent" that the connection changed; they
    /// read the new state from webSocket.ReadyState.
    /// </summary>
    public static void Dispatch(NetworkState state)
    {
        InputManager.Dispatch("InputNetworkConnectStatusEvent", new IInputEventBase { EventKey = state.ToString() });
    }

    /// <summary>
    /// Starts the heartbeat of type T, which sends every given number of seconds. Calling it again
    /// (a new login) only resets the period, so heartbeats never double.
    /// </summary>
    public static void InitHeartBeat<T>(int seconds) where T : HeartNetwork
    {
        GameObject obj = GetInstance().gameObject;
        T heart = obj.GetComponent<T>();
        if (heart == null)
        {
            heart = obj.AddComponent<T>();
        }
        heart.Seconds = seconds;
    }

    void Update()
    {
        // One item at a time, so a listener that reconnects (and clears the queue) is safe.
        while (true)
        {
            object item;
            lock (events)
            {
                if (events.Count == 0)
                {
                    break;
                }
                item = events.Dequeue();
            }
            if (item is NetworkState)
            {
                Dispatch((NetworkState)item);
                if ((NetworkState)item == NetworkState.Connected && reconnecting)
                {
                    reconnecting = false;
                    NetworkDataManager.Instance.Reconnection();
                }
            }
            else
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item;
                InputNetworkMessageEvent e = new InputNetworkMessageEvent();
                e.Data = data;
                e.EventKey = data.ContainsKey("actionId") ? Convert.ToString(data["actionId"], CultureInfo.InvariantCulture) : "";
                InputManager.Dispatch("InputNetworkMessageEvent", e);
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            CloseSocket();
        }
    }

    private static void CloseSocket()
    {
        if (webSocket == null)
        {
            return;
        }
        // Detached first, so the old connection's close is not reported as a change of the new one.
        webSocket.OnOpen -= OnOpen;
        webSocket.OnClose -= OnClose;
        webSocket.OnMessage -= OnMessage;
        webSocket.Close();
    }

    private static void OnOpen(object sender, EventArgs e)
    {
        Enqueue(NetworkState.Connected);
    }

    private static void OnClose(object sender, CloseEventArgs e)
    {
        Enqueue(NetworkState.ConnectBreak);
    }

    private static void OnMessage(object sender, MessageEventArgs e)
    {
        if (!e.IsText)
        {
            return;
        }
        JObject message;
        try
        {
            // Dates stay text, as the handlers parse them themselves.
            JsonTextReader reader = new JsonTextReader(new StringReader(e.Data));
            reader.DateParseHandling = DateParseHandling.None;
            message = JObject.Load(reader);
        }
        catch (JsonException ex)
        {
            Debug.LogError("WebworkManager: unreadable message " + e.Data + ": " + ex.Message);
            return;
        }
        Enqueue(ToObject(message));
    }

    private static void Enqueue(object item)
    {
        lock (events)
        {
            events.Enqueue(item);
        }
    }

    /// <summary>
    /// JSON as the handlers read it: objects become Dictionary&lt;string, object&gt;, arrays
    /// List&lt;object&gt; (an IList), and values their plain long, double, bool or string.
    /// </summary>
    private static object ToObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    dic[property.Name] = ToObject(property.Value);
                }
                return dic;
            case JTokenType.Array:
                List<object> list = new List<object>();
                foreach (JToken item in (JArray)token)
                {
                    list.Add(ToObject(item));
                }
                return list;
            default:
                return ((JValue)token).Value;
        }
    }

    private static string ReadSetting(string key)
    {
        string path = Path.Combine(Engine.ResourcesPath, "Settings", "Server.txt");
        foreach (string line in File.ReadAllLines(path))
        {
            int index = line.IndexOf('=');
            if (index > 0 && line.Substring(0, index).Trim() == key)
            {
                return line.Substring(index + 1).Trim();
            }
        }
        throw new InvalidOperationException(key + " is not set in " + path);
    }
}
