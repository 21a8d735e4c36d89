using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class Tmp12Tests : GameTest
{
    readonly ITestOutputHelper output;
    public Tmp12Tests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Probe()
    {
        EnterGame(tutorial: true);
        Run("click ContinueGuideWindow/ContinueGuide", "wait 30", "drag JoystickWindow/joystick JoystickWindow/AttackBtn", "wait 25");
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100005 MainUiWindow/TipsText", "wait 0.5");
        var g = GameManager.Instance;
        System.Action<string> P = (l) => output.WriteLine(l + ": step " + g.GuideData.Task.CurGuideID + " | " + string.Join(" ", UIManager.s_UIs.Keys));
        Run("tap #Build 0 (3.5, 0.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        P("battery");
        Run("wait 4");
        P("after dialogue");
        Run("tap #Build 1 (2.5, 1.5)", "wait 0.5");
        P("long press");
        Run("click PlaceWindow/OK", "wait 1");
        P("moved");
        Run("wait 1");
        P("w");
        Run("tap " + g.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100001").UUID, "wait 1");
        P("tap station");
        Run("click BuildTipsWindow/Upgrade", "wait 1");
        P("upgrade");
        Run("click BuildUpgradeWindow/Upgrade", "wait 1");
        P("upgraded");
        Run("wait 5");
        P("w5");
    }
}
