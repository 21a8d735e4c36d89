// Stand-in for the game's WebSocket game server (not rebuilt): listens on 127.0.0.1 only, logs each request, answers a login and sends what a test or a try hands it.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Servers
{
    public class GameServer
    {
        readonly WebSocketServer server;
        readonly List<Dictionary<string, object>> requests = new List<Dictionary<string, object>>();

        public GameServer(string url)
        {
            server = new WebSocketServer(IPAddress.Loopback, new Uri(url).Port);
            server.AddWebSocketService<Session>("/", session => session.Owner = this);
        }

        public void Start()
        {
            server.Start();
        }

        public void Stop()
        {
            server.Stop();
        }

        /// <summary>
        /// Every request received so far, oldest first.
        /// </summary>
        public List<Dictionary<string, object>> Requests
        {
            get { lock (requests) return new List<Dictionary<string, object>>(requests); }
        }

        /// <summary>
        /// Forgets the requests received so far, as a new game begins.
        /// </summary>
        public void ClearRequests()
        {
            lock (requests) requests.Clear();
        }

        /// <summary>
        /// Sends a message to every connected client, as the real server pushes one.
        /// </summary>
        public void Send(Dictionary<string, object> message)
        {
            Send(JsonConvert.SerializeObject(message));
        }

        // False when the server is down: nothing is sent.
        public bool Send(string json)
        {
            if (!server.IsListening)
            {
                Console.WriteLine("[GameServer] down, not sent: " + json);
                return false;
            }
            Console.WriteLine("[GameServer] -> " + json);
            server.WebSocketServices["/"].Sessions.Broadcast(json);
            return true;
        }

        void Receive(Session session, string json)
        {
            Console.WriteLine("[GameServer] <- " + json);
            Dictionary<string, object> request = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            lock (requests) requests.Add(request);
            if (Convert.ToString(request["actionId"]) == "10001")
            {
                int playerId;
                int.TryParse(Convert.ToString(request["userId"]), out playerId);
                session.Reply(JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "actionId", "10002" },
                    { "playerId", playerId },
                    { "name", "Player" + playerId },
                    { "changeName", 0 },
                    { "deadTime", 0 },
                    { "diamond", 0 }
                }));
            }
        }

        class Session : WebSocketBehavior
        {
            public GameServer Owner;

            protected override void OnMessage(MessageEventArgs e)
            {
                Owner.Receive(this, e.Data);
            }

            public void Reply(string json)
            {
                Console.WriteLine("[GameServer] -> " + json);
                Send(json);
            }
        }
    }
}
