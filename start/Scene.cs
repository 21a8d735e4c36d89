using System;
using Servers;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part at start: the server stand-ins come up, then the first scene's
/// objects are created with the game's components on them, as the scene file would hold them.
/// </summary>
public static class Scene
{
    public static GameServer GameServer;
    public static LoginServer LoginServer;

    public static void Boot(string dataPath, bool pc = false, bool debug = false)
    {
        Engine.Reset();
        Engine.DataPath = dataPath;
        Application.platform = pc ? RuntimePlatform.WindowsPlayer : RuntimePlatform.Android;
        StartServers();

        GameObject mainCamera = Engine.CreatePlaceholder("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        Engine.CreatePlaceholder("UICamera").AddComponent<Camera>();
        mainCamera.transform.SetParent(Engine.CreatePlaceholder("MainCameraParent").transform);
        mainCamera.transform.parent.gameObject.AddComponent<CameraFollow>();
        Engine.CreatePlaceholder("FightLand");
        Engine.CreatePlaceholder("MapManager1");
        Engine.CreatePlaceholder("HudText");
        Engine.CreatePlaceholder("ClickCursor");
        Engine.CreatePlaceholder("GameManager");
        Engine.CreatePlaceholder("NetworkDataManager");
        Engine.CreatePlaceholder("V_Main");
        // The arena building at the base (a tap opens FightWindow), holding the time machine
        // tagged FuHuo (a tap opens TimebackWindow).
        Engine.CreatePlaceholder("Arena");
        // The scene's app mode: Debug shows the GM button.
        Engine.CreatePlaceholder("ApplicationManager").GetComponent<ApplicationManager>().m_AppMode =
            debug ? ApplicationData.AppMode.Debug : ApplicationData.AppMode.Release;
        Engine.Frame();
    }

    static void StartServers()
    {
        if (GameServer != null)
        {
            GameServer.ClearRequests();
            return;
        }
        // The ports are fixed settings, so a game that still runs elsewhere on this machine is
        // waited for.
        for (int tries = 0; ; tries++)
        {
            try
            {
                GameServer = new GameServer(WebworkManager.GameServerUrl);
                GameServer.Start();
                LoginServer = new LoginServer(WebworkManager.LoginServerUrl);
                LoginServer.Start();
                return;
            }
            catch (Exception) when (tries < 600)
            {
                GameServer.Stop();
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
