using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Scratch driver for issue 12 exploration (to be deleted).
public class Tmp12Drive : GameTest
{
    [Fact]
    public void Drive()
    {
        if (!File.Exists("/tmp/t12/cmds.txt"))
        {
            return;
        }
        TextWriter old = Console.Out;
        StreamWriter w = new StreamWriter("/tmp/t12/out.txt") { AutoFlush = true };
        Console.SetOut(w);
        try
        {
            EnterGame(tutorial: true);
            State();
            foreach (string line in File.ReadAllLines("/tmp/t12/cmds.txt"))
            {
                if (line.Trim() == "" || line.StartsWith("//"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    if (line.StartsWith("!tapbuild "))
                    {
                        string[] a = line.Split(' ', 3);
                        string uuid = GameManager.Instance.BuildData.BuidDatas.Values.First(b => b.BuildID == a[1]).UUID.ToString();
                        Shell.Execute("tap " + uuid + (a.Length > 2 ? " " + a[2] : ""));
                    }
                    else if (line.StartsWith("!find "))
                    {
                        string[] a = line.Substring(6).Split('/');
                        foreach (Transform t in UIManager.s_UIs[a[0]][0].GetComponentsInChildren<Transform>(true).Where(t => t.name == a[1]))
                        {
                            string chain = "";
                            for (Transform p = t; p != null; p = p.parent)
                            {
                                chain = p.name + (p.gameObject.activeSelf ? "" : "(OFF)") + "/" + chain;
                            }
                            Console.WriteLine("   " + chain);
                        }
                    }
                    else if (line == "!state")
                    {
                        State();
                    }
                    else
                    {
                        Shell.Execute(line);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("!! " + e.GetType().Name + ": " + e.Message);
                }
                Console.WriteLine("   step=" + GameManager.Instance.GuideData.Task.CurGuideID + " windows=" + string.Join(",", UIManager.s_UIs.Where(p => p.Value.Count > 0).Select(p => p.Key)));
            }
        }
        finally
        {
            Console.SetOut(old);
            w.Close();
        }
    }

    static void State()
    {
        GameManager g = GameManager.Instance;
        Console.WriteLine("   STATE step=" + g.GuideData.Task.CurGuideID + "/" + g.GuideData.Task.NextGuideID + " pos=" + g.player.transform.position + " hunger=" + g.PlayerData.HungerValue + " time=" + g.PlayerData.GameTime);
        Console.WriteLine("   items=" + string.Join(" ", g.BackpackData.itemList.Select(i => i.goodsId + "x" + i.goodsCount)));
        if (g.CurrBuild)
        {
            BuildInfo bi = g.CurrBuild.GetComponent<BuildInfo>();
            Console.WriteLine("   CURR " + g.CurrBuild.name + "@" + g.CurrBuild.transform.position + (bi ? " lay=" + bi.RangeCode.IsLayDown + " o2=" + bi.RangeCode.IsO2 + " rc=" + bi.RangeCode.gameObject.name + "/" + bi.RangeCode.gameObject.activeInHierarchy + " builds=" + GameObject.FindGameObjectsWithTag("Build").Length : ""));
        }
        Console.WriteLine("   light=" + g.PlayerData.IsOpenLight + " builds=" + string.Join(" ", g.BuildData.BuidDatas.Values.Select(b => b.BuildID + ":" + b.UUID + " lv" + b.LV + "@" + b.Pos)));
    }
}
