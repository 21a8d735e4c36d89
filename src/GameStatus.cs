/*
 * Sets up the in-game state on entry. It opens the loading window, initialises the map and game
 * manager, loads saved land data, and creates the player and the ship. It then fixes the archive
 * preference and sends two server requests by action id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStatus : IApplicationStatus    //游戏内逻辑
{
    public override void OnEnterStatus()
    {
        UIManager.OpenUIWindow<LoadingWindow>();            //加载界面window打开
        MapManager.Init();
        GameManager.Instance.StartGame();   //初始化游戏
        GameManager.Instance.LoadInitData();      //加载地块、解锁NPC、3种类型目标点数据信息
        GameManager.Instance.CreatePlayer();   //要加载完之后1  初始化地图,创建角色信息
        GameManager.Instance.CreateFeiChuan( new Vector3(3.5f, 0, 1.5f) );  // 初始化飞船
        this.SetPlayerPrefs();
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData["actionId"] = "10007";
        WebworkManager.GetInstance().SendMsg(sendData);
        Dictionary<string, object> sendData1 = new Dictionary<string, object>();
        sendData1["actionId"] = "10123";
        WebworkManager.GetInstance().SendMsg(sendData1);
    }

    /// <summary>
    /// A negative value stored under the current archive name becomes 0; the save runs in either
    /// case.
    /// </summary>
    private void SetPlayerPrefs()
    {
        if (PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) < 0)
        {
            PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 0);
        }
        PlayerPrefs.Save();
    }
}
