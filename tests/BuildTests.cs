using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void TableRowLoadsThroughDataGenerateManager()
    {
        ConstTableGenerate cutoff = DataGenerateManager<ConstTableGenerate>.GetData("Con0034");
        Assert.Equal("2030:6:15", cutoff.m_Note);
        Assert.Equal("1", DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note);
    }

    [Fact]
    public void WindowOpensThroughUIManagerWithOnOpenRun()
    {
        Boot();
        Assert.True(UIManager.s_UIs.ContainsKey("LoginWindow"));
        Assert.Contains("LoginWindow/VersionText: ver：" + Application.version, Shell.Texts("LoginWindow"));
    }
}
