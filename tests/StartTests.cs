/*
 * Starts one fresh session, waits three seconds, and checks a single screen dump of the main and
 * player-info screens for first-start values.
 */
using Xunit;

/// <summary>The program starts to its main screen through Main.Awake on the host's scene.</summary>
public class StartTests
{
    const string Main = "UIRoot/NGUI_Main(Clone)/";

    [Fact]
    public void FirstStartShowsTheMainScreen()
    {
        HostRun run = HostRun.Start("wait 3\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("0", run.Label(Main + "playerInfo/PlayerGold/Value"));
        Assert.Equal("1/10", run.Label(Main + "stageInfo/Gate_progress/Cur_progress"));
        Assert.Equal("1", run.Label(Main + "stageInfo/CurGateTxt"));
        Assert.Equal("2", run.Label(Main + "stageInfo/NextGateTxt"));
        Assert.False(string.IsNullOrEmpty(run.Label(Main + "stageInfo/BossInfo/BossName")));
        // The gate 1 boss starts with 10 health and a full bar, which the dump prints as
        // slider=1.00 on the bar's path.
        Assert.Equal("10", run.Label(Main + "stageInfo/BossInfo/BossBlod"));
        Assert.True(run.Shows(Main + "stageInfo/BossInfo/BossBlod_Bar slider=1.00"));
        Assert.Equal("1", run.Label(Main + "playerInfo/TapDps_Value"));
        Assert.False(string.IsNullOrEmpty(run.Label(Main + "playerInfo/HeroDps_Title")));
        Assert.True(run.Shows(Main + "functionBtns/RankBtn"));
        // Eight player rows, Item0 to Item7, exist on first start; Item8 must not.
        const string Rows = "UIRoot/NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/";
        Assert.Equal("Lv.1", run.Label(Rows + "Item0/LevelTxt"));
        Assert.True(run.Shows(Rows + "Item7"));
        Assert.False(run.Shows(Rows + "Item8"));
        // Loading is finished by the dump, and the name entry is open.
        Assert.False(run.Shows("UIRoot/Loading"));
        Assert.True(run.Shows("UIRoot/NGUI_InputName(Clone)/Input/LabelName"));
    }
}
