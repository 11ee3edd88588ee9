/*
 * Drives the game through HostRun with scripts of text commands (wait, click, type, repeat,
 * screen, quit and more) and checks the labels and visibility recorded in its screen dumps. Each
 * persistence test starts a second HostRun on the first run's DataDir, so the second run loads
 * what the first saved. Script fragments are shared strings joined in order, and each one relies
 * on the state the previous fragment left; LevelUp, for example, only works once ToFiveOfTen has
 * brought the guide's gold. The index passed to Label and Shows counts the script's screen
 * commands from 0.
 */
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Save and load, settings, name input and the guide, each
/// driven through the host; a later start is a second run on the same data folder.
/// </summary>
public class SaveSettingsGuideTests
{
    /// <summary>
    /// Full dump paths start under UIRoot, while script click commands use the same paths without
    /// the UIRoot/ part.
    /// </summary>
    const string Main = "UIRoot/NGUI_Main(Clone)/";
    const string Info = "UIRoot/NGUI_PlayerInfo(Clone)/";
    const string Guid = "UIRoot/playerGuid/";
    /// <summary>
    /// Rows of the player and hero lists take ItemN/ and a child name, e.g. PlayerRow +
    /// "Item0/LevelTxt".
    /// </summary>
    const string PlayerRow = Info + "Window/PlayerList/Scroll View/Grid/";
    const string HeroRow = Info + "Window/HeroList/Scroll View/Grid/";

    /// <summary>n kills of gate-1 monsters (10 HP) at tap damage 1.</summary>
    static string Kills(int n, int taps = 10)
    {
        StringBuilder sb = new StringBuilder();
        // Each kill is one block of taps clicks on BackGroundClick followed by wait 1. Kills(2, 5)
        // yields two blocks of "repeat 5 click BackGroundClick" and "wait 1", and n = 0 yields an
        // empty string.
        for (int i = 0; i < n; i++) sb.Append("repeat ").Append(taps).Append(" click BackGroundClick\nwait 1\n");
        return sb.ToString();
    }

    /// <summary>To "5/10" of gate 1 (the level-up guide's gold has arrived).</summary>
    static readonly string ToFiveOfTen = "wait 2\n" + Kills(4) + "wait 5\n";

    /// <summary>From "5/10": the level-up guide's steps, 20 player levels, the first skill unlocked.</summary>
    const string LevelUp =
        "click playerGuid/player_LevelUpGuid0/Button\n" +
        "click playerGuid/player_LevelUpGuid1/Button\n" +
        "click NGUI_PlayerInfo(Clone)/Tab/PlayerBtn\n" +
        "repeat 20 click NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/Item0/Button\n" +
        "click NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/Item1/Button\n";

    /// <summary>At tap damage 52, from gate 1 "5/10" to gate 3 with the hero guide's gold arrived.</summary>
    static readonly string ToGateThree = Kills(20, 5) + "wait 5\n";

    /// <summary>
    /// Clicks the two hero-guide steps in order, and is placed after ToGateThree in every script,
    /// once the hero guide is showing.
    /// </summary>
    const string HeroSteps =
        "click playerGuid/get_HeroGuid0/Button\n" +
        "click playerGuid/get_HeroGuid1/Button\n";

    /// <summary>
    /// Converts a minutes:seconds timer label to seconds, e.g. "01:05" gives 60 + 5 = 65. A label
    /// without a colon throws IndexOutOfRangeException, and a part that is not a number throws
    /// FormatException.
    /// </summary>
    static int Seconds(string mmss)
    {
        string[] p = mmss.Split(':');
        return int.Parse(p[0]) * 60 + int.Parse(p[1]);
    }

    [Fact]
    public void QuitSavesAndTheNextStartShowsTheSameGame()
    {
        // The first run answers the name prompt, levels the player 20 times, unlocks the first
        // skill, reaches gate 3, clicks hero row 0 five times, uses skill 0 and takes one screen 2
        // s later before quitting.
        HostRun first = HostRun.Start(
            ToFiveOfTen + "type NGUI_InputName(Clone)/Input Alice\nclick NGUI_InputName(Clone)/Btn_Sure\n" +
            LevelUp + ToGateThree + HeroSteps +
            "click NGUI_PlayerInfo(Clone)/Tab/HeroBtn\n" +
            "repeat 5 click NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item0/Button\n" +
            "click NGUI_Main(Clone)/playerInfo/Grid/Skill0\nwait 2\nscreen\nquit\n");
        Assert.DoesNotContain("Exception", first.Err);

        // The second run uses the first run's data folder. Screen 0 is the main screen 2 s after
        // start, screen 1 the player tab and screen 2 the hero tab.
        HostRun next = HostRun.Start(
            "wait 2\nscreen\nclick NGUI_PlayerInfo(Clone)/Tab/PlayerBtn\nscreen\n" +
            "click NGUI_PlayerInfo(Clone)/Tab/HeroBtn\nscreen\nquit\n", first.DataDir);
        Assert.DoesNotContain("Exception", next.Err);
        Assert.False(next.Shows("UIRoot/NGUI_InputName(Clone)"));
        // Gold, both DPS values, the gate and the gate progress must read exactly the same in both
        // runs, so any change during loading fails the test.
        foreach (string label in new[] { "playerInfo/PlayerGold/Value", "playerInfo/TapDps_Value",
            "playerInfo/HeroDps_Value", "stageInfo/CurGateTxt", "stageInfo/Gate_progress/Cur_progress" })
            Assert.Equal(first.Label(Main + label), next.Label(Main + label));
        Assert.Equal("Alice", next.Label(PlayerRow + "Item0/NameTxt", 1));
        // Lv.21 is level 1 plus the 20 clicks of LevelUp, and Item1 at Lv.1 is the skill unlocked
        // by its single click.
        Assert.Equal("Lv.21", next.Label(PlayerRow + "Item0/LevelTxt", 1));
        Assert.Equal("Lv.1", next.Label(PlayerRow + "Item1/LevelTxt", 1));
        Assert.Equal("Lv.5", next.Label(HeroRow + "Item0/LevelTxt", 2));
        Assert.Equal(first.Label(HeroRow + "Item0/DpsTxt"), next.Label(HeroRow + "Item0/DpsTxt", 2));
        // The skill used before quitting is still cooling down, 2 s further on.
        int before = Seconds(first.Label(Main + "playerInfo/Grid/Skill0/timer"));
        int after = Seconds(next.Label(Main + "playerInfo/Grid/Skill0/timer"));
        // The 1 to 3 s range around the 2 s waited absorbs timing jitter between the two runs.
        Assert.InRange(before - after, 1, 3);
    }

    [Fact]
    public void TimeAwayShortensTheSkillCooldown()
    {
        // A server is started so both runs get its BaseUrl. The comment below notes that without
        // it, only the time run since loading is taken off.
        GameServer server = GameServer.Start(0);
        try
        {
            HostRun first = HostRun.Start(ToFiveOfTen + LevelUp +
                "click NGUI_Main(Clone)/playerInfo/Grid/Skill0\nwait 6\nscreen NGUI_Main(Clone)/playerInfo/Grid\n" +
                "pause\nsleep 4\nresume\nwait 3\nscreen NGUI_Main(Clone)/playerInfo/Grid\nquit\n",
                null, server.BaseUrl);
            // Four real seconds pass between the two runs, while neither game is running.
            Thread.Sleep(4000);
            HostRun next = HostRun.Start("wait 3\nscreen NGUI_Main(Clone)/playerInfo/Grid\nquit\n", first.DataDir, server.BaseUrl);
            const string timer = "NGUI_Main(Clone)/playerInfo/Grid/Skill0/timer";
            // Paused 4 s and resumed: those 4 s are taken off on top of the 3 s played since.
            Assert.InRange(Seconds(first.Label(timer)) - Seconds(first.Label(timer, 1)), 4 + 3, 4 + 3 + 2);
            int before = Seconds(first.Label(timer, 1));
            int after = Seconds(next.Label(timer));
            // The 4 s away are taken off on top of the ~2 s run since the load (without the server
            // only those ~2 s are).
            Assert.InRange(before - after, 4 + 1, 60);
        }
        finally
        {
            // Stopped in finally, so the server also stops when an assertion throws.
            server.Stop();
        }
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundKeepThemAndShowStatistics()
    {
        // Screens: 0 settings opened, 1 sound state, 2 after toggling music and sound, 3 sound
        // state, 4 statistics, 5 after closing statistics, 6 after closing settings.
        HostRun first = HostRun.Start(
            "wait 2\nclick NGUI_Main(Clone)/functionBtns/SettingBtn\nscreen\nscreen SoundManage\n" +
            "click NGUI_GameSetting(Clone)/FunctionBtns/MusicBtn\nclick NGUI_GameSetting(Clone)/FunctionBtns/SoundBtn\nscreen\nscreen SoundManage\n" +
            "repeat 3 click BackGroundClick\nclick NGUI_GameSetting(Clone)/FunctionBtns/StatisticalBtn\nscreen\n" +
            "click NGUI_DataStatistical(Clone)/CloseBtn\nscreen\nclick NGUI_GameSetting(Clone)/CloseBtn\nscreen\nquit\n");
        Assert.DoesNotContain("Exception", first.Err);
        const string Set = "UIRoot/NGUI_GameSetting(Clone)/FunctionBtns/";
        Assert.True(first.Shows(Set + "MusicBtn [off]", 0));
        Assert.True(first.Shows(Set + "SoundBtn [off]", 0));
        Assert.True(first.Shows("SoundManage/BackMusic(Clone) [playing]", 1));
        // Before the toggles the buttons read [off] while the music plays. After one click each
        // they read [on] and the music is silent.
        Assert.True(first.Shows(Set + "MusicBtn [on]", 2));
        Assert.True(first.Shows(Set + "SoundBtn [on]", 2));
        Assert.True(first.Shows("SoundManage/BackMusic(Clone) [silent]", 3));
        const string Stat = "UIRoot/NGUI_DataStatistical(Clone)/";
        // Three background taps count as clicks but kill nothing, since a gate-1 monster needs 10
        // taps at damage 1.
        Assert.Equal("3", first.Label(Stat + "TotalStatisticalInfo/TotalClickTxt", 4));
        Assert.Equal("0", first.Label(Stat + "TotalStatisticalInfo/TotalMonsterKillTxt", 4));
        Assert.Equal("0", first.Label(Stat + "CurStatisticalInfo/HeroLevelTxt", 4));
        Assert.False(first.Shows("UIRoot/NGUI_DataStatistical(Clone)", 5));
        Assert.True(first.Shows("UIRoot/NGUI_GameSetting(Clone)", 5));
        Assert.False(first.Shows("UIRoot/NGUI_GameSetting(Clone)", 6));

        // The second run checks that the muted state was saved: the music is silent at start, both
        // buttons read [on], and one click on MusicBtn plays it again.
        HostRun next = HostRun.Start(
            "wait 2\nscreen SoundManage\nclick NGUI_Main(Clone)/functionBtns/SettingBtn\nscreen\n" +
            "click NGUI_GameSetting(Clone)/FunctionBtns/MusicBtn\nscreen SoundManage\nquit\n", first.DataDir);
        Assert.True(next.Shows("SoundManage/BackMusic(Clone) [silent]", 0));
        Assert.True(next.Shows(Set + "MusicBtn [on]", 1));
        Assert.True(next.Shows(Set + "SoundBtn [on]", 1));
        Assert.True(next.Shows("SoundManage/BackMusic(Clone) [playing]", 2));
    }

    [Fact]
    public void CancelledNameInputClosesAndAsksAgainOnTheNextStart()
    {
        // Btn_Quit closes the name prompt without a name, so the next start must ask again.
        HostRun first = HostRun.Start("wait 2\nclick NGUI_InputName(Clone)/Btn_Quit\nscreen\nquit\n");
        Assert.False(first.Shows("UIRoot/NGUI_InputName(Clone)"));
        HostRun next = HostRun.Start("wait 2\nscreen\nquit\n", first.DataDir);
        Assert.True(next.Shows("UIRoot/NGUI_InputName(Clone)"));
    }

    [Fact]
    public void GuideShowsItsStepsPaysTwiceAndKeepsTheTabsOnLaterStarts()
    {
        // Screens: 0 guide after naming, 1 after 10 stage taps, 2 after the 11th, 3 at "5/10", 4
        // gold after LevelUp, 5 at gate 3, 6 guide after the hero steps.
        HostRun first = HostRun.Start(
            "wait 2\ntype NGUI_InputName(Clone)/Input Alice\nclick NGUI_InputName(Clone)/Btn_Sure\n" +
            "screen playerGuid\nrepeat 10 click NGUI_Main(Clone)/stageInfo/BackGround\nscreen playerGuid\n" +
            "click NGUI_Main(Clone)/stageInfo/BackGround\nscreen playerGuid\n" +
            Kills(4) + "wait 5\nscreen\n" + LevelUp + "screen NGUI_Main(Clone)/playerInfo/PlayerGold\n" +
            ToGateThree + "screen\n" + HeroSteps + "screen playerGuid\nquit\n");
        Assert.DoesNotContain("Exception", first.Err);
        // Fight guide: shown at gate 1, closed by the 11th tap on the stage background.
        Assert.True(first.Shows("playerGuid/fight_Guid", 0));
        Assert.True(first.Shows("playerGuid/fight_Guid", 1));
        Assert.False(first.Shows("playerGuid/fight_Guid", 2));
        // "5/10" of gate 1: 1000 gold and the player tab, the other tabs still hidden.
        Assert.Equal("5/10", first.Label(Main + "stageInfo/Gate_progress/Cur_progress", 3));
        // Gold is compared as the shown, abbreviated label text, so a change in number formatting
        // breaks these checks.
        Assert.Equal("1.02K", first.Label(Main + "playerInfo/PlayerGold/Value", 3));
        Assert.True(first.Shows(Guid + "player_LevelUpGuid0", 3));
        Assert.True(first.Shows(Info + "Tab/PlayerBtn", 3));
        Assert.False(first.Shows(Info + "Tab/HeroBtn", 3));
        Assert.False(first.Shows(Info + "Tab/DiamondBtn", 3));
        // Gate 3: 1000 gold more and the hero, artifact and diamond tabs.
        Assert.Equal("277", first.Label("NGUI_Main(Clone)/playerInfo/PlayerGold/Value", 4));
        Assert.Equal("3", first.Label(Main + "stageInfo/CurGateTxt", 5));
        Assert.Equal("1.33K", first.Label(Main + "playerInfo/PlayerGold/Value", 5));
        Assert.True(first.Shows(Guid + "get_HeroGuid0", 5));
        foreach (string tab in new[] { "PlayerBtn", "HeroBtn", "ArtifactBtn", "DiamondBtn" })
            Assert.True(first.Shows(Info + "Tab/" + tab, 5));
        Assert.True(first.Shows("playerGuid/allSet", 6));
        // The guide state is written to guid.xml in the data folder, and once every step is done
        // each step attribute must hold "0".
        string xml = File.ReadAllText(Path.Combine(first.DataDir, "guid.xml"));
        foreach (string step in new[] { "fightGuid", "playerLevelUp", "getHero", "donePlayerNameInPut", "donePlayerGetMoney_1", "donePlayerGetMoney_2" })
            Assert.Contains(step + "=\"0\"", xml);

        // The second run looks twice, at 2 s and again 10 s later, so a guide or hidden tab that
        // reappears late is also caught.
        HostRun next = HostRun.Start("wait 2\nscreen\nwait 10\nscreen\nquit\n", first.DataDir);
        Assert.DoesNotContain("Exception", next.Err);
        for (int n = 0; n < 2; n++)
        {
            foreach (string tab in new[] { "PlayerBtn", "HeroBtn", "ArtifactBtn", "DiamondBtn" })
                Assert.True(next.Shows(Info + "Tab/" + tab, n));
            Assert.False(next.Shows(Guid + "fight_Guid", n));
            Assert.False(next.Shows(Guid + "get_HeroGuid0", n));
            Assert.True(next.Shows(Guid + "allSet", n));
        }
    }

    [Fact]
    public void LevelUpGuidePaysOncePerSaveAndComesBackAtTheSavedMonster()
    {
        // This run stops at "5/10" with the guide's gold received, then quits.
        HostRun first = HostRun.Start(ToFiveOfTen + "screen\nquit\n");
        Assert.Equal("1.02K", first.Label(Main + "playerInfo/PlayerGold/Value"));
        HostRun next = HostRun.Start("wait 3\nscreen\nquit\n", first.DataDir);
        // The guide steps the loaded count back before the main screen counts the monster in.
        Assert.Equal("5/10", next.Label(Main + "stageInfo/Gate_progress/Cur_progress"));
        Assert.True(next.Shows(Guid + "player_LevelUpGuid0"));
        Assert.True(next.Shows(Info + "Tab/PlayerBtn"));
        // If the guide paid again on load, gold at the second run's screen would differ from the
        // 1.02K saved.
        Assert.Equal("1.02K", next.Label(Main + "playerInfo/PlayerGold/Value"));
    }
}
