/*
 * Plays the game through HostRun scripts of waits, clicks, taps and screen prints, then checks
 * labels, shown nodes and save files. The number passed to Label and Shows picks a screen print,
 * counted from 0 in script order. SeededSave starts a throwaway run that quits after 3 seconds to
 * get a data directory, then edits t_PlayerInfo fields so that the next run begins from a chosen
 * point.
 */
using System.IO;
using System.Text;
using Xunit;

/// <summary>Tap, kill, gold, next monster, boss fight, heroes attack, new-stage banner.</summary>
public class FightTests
{
    /// <summary>
    /// Label and Shows take paths that start at UIRoot, while click lines in scripts leave UIRoot
    /// out, as the fightBoss script shows.
    /// </summary>
    const string Main = "UIRoot/NGUI_Main(Clone)/";
    const string Stage = Main + "stageInfo/";
    const string Boss = Stage + "BossInfo/";
    /// <summary>
    /// The trailing newline lets a script build "repeat n " + Tap.
    /// </summary>
    const string Tap = "click BackGroundClick\n";

    /// <summary>n kills of monsters that take `taps` taps, each followed by the death (wait 1).</summary>
    static string Kills(int n, int taps)
    {
        StringBuilder sb = new StringBuilder();
        // Kills(2, 10) gives two blocks, each of ten taps followed by one second for the death.
        for (int i = 0; i < n; i++) sb.Append("repeat " + taps + " " + Tap + "wait 1\n");
        return sb.ToString();
    }

    static string SeededSave(params string[] fields)
    {
        // The fields come as alternating name and value, for example "f_stageid", "20".
        return HostRun.EditSave(HostRun.Start("wait 3\nquit\n").DataDir, "t_PlayerInfo", fields);
    }

    [Fact]
    public void TapLowersTheHpShowsTheDamageAndCountsTheTap()
    {
        HostRun run = HostRun.Start("wait 3\n" + Tap + "screen\nquit\n");
        Assert.DoesNotContain("Exception", run.Err);
        // The first monster has 10 HP, so one tap of 1 leaves 9 and a bar of 0.90.
        Assert.Equal("9", run.Label(Boss + "BossBlod"));
        Assert.True(run.Shows(Boss + "BossBlod_Bar slider=0.90"));
        Assert.Equal("1", run.Label(Main + "FlyString(Clone)"));
        Assert.Contains("<TapCount>1</TapCount>", HostRun.ReadSave(run.DataDir, "t_StatisticsData"));
    }

    [Fact]
    public void KillsCountTheGateTheTenthBringsTheBossAndItsKillRaisesTheGate()
    {
        // Screen 0 comes after nine kills and shows the tenth monster (10/10, 10 HP). Screen 1
        // shows the boss, with 60 HP. Screen 2 comes after the 60-tap boss kill and shows gate 2.
        HostRun run = HostRun.Start("wait 3\n" + Kills(9, 10) + "screen\n" + Kills(1, 10) + "screen\n"
            + Kills(1, 60) + "screen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("10/10", run.Label(Stage + "Gate_progress/Cur_progress", 0));
        Assert.Equal("10", run.Label(Boss + "BossBlod", 0));
        Assert.False(run.Shows(Boss + "BossTime_Bar", 0));
        Assert.Equal("Slime King", run.Label(Boss + "BossName", 1));
        Assert.Equal("60", run.Label(Boss + "BossBlod", 1));
        Assert.True(run.Shows(Stage + "LeaveBoss", 1));
        Assert.False(run.Shows(Stage + "Gate_progress", 1));
        Assert.Equal("2", run.Label(Stage + "CurGateTxt", 2));
        Assert.Equal("1", run.Label(Stage + "PreGateTxt", 2));
        Assert.Equal("3", run.Label(Stage + "NextGateTxt", 2));
        Assert.Equal("1/10", run.Label(Stage + "Gate_progress/Cur_progress", 2));
        Assert.Equal("15", run.Label(Boss + "BossBlod", 2));
        Assert.False(run.Shows(Stage + "LeaveBoss", 2));
    }

    /// <summary>The count saved mid-gate comes back as it was: the guide steps it back before the first spawn.</summary>
    /// <summary>ConstConfig: a red heart for the bosses of gates from RedHeartGetStartGate (3) every RedHeartGetGateInterval (1).</summary>
    [Fact]
    public void TheBossOfGateTwentyGivesARedHeart()
    {
        // With 10 monsters counted, the first spawn is the boss. A tap damage of 1E+8 kills it
        // with the one tap.
        string dir = SeededSave("f_stageid", "20", "f_curMonsterNum", "10", "f_TapDamage", "1E+8");
        HostRun run = HostRun.Start("wait 3\nscreen\n" + Tap + "wait 1\nscreen\nquit\n", dir);
        Assert.Equal("Slime King", run.Label(Boss + "BossName", 0));
        Assert.Equal("21", run.Label(Stage + "CurGateTxt", 1));
        Assert.Contains("<f_redHeart>1</f_redHeart>", HostRun.ReadSave(dir, "t_PlayerInfo"));
    }

    [Fact]
    public void BossTimerRunsOutFightBossStartsItAgainLeaveBossLeavesIt()
    {
        string fightBoss = "click NGUI_Main(Clone)/stageInfo/FightBoss\nwait 1\nscreen\n";
        // After ten kills the boss timer starts. Fifteen seconds later it is half gone (bar 0.50,
        // "15:0" in seconds and tenths). Sixteen seconds after that it has run out and an ordinary
        // monster is back. FightBoss restarts the boss with full HP and a fresh timer ("29:0" one
        // second in).
        HostRun run = HostRun.Start("wait 3\n" + Kills(10, 10) + "wait 15\nscreen\nwait 16\nscreen\n"
            + fightBoss + "click NGUI_Main(Clone)/stageInfo/LeaveBoss\nwait 1\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.True(run.Shows(Boss + "BossTime_Bar slider=0.50", 0));
        Assert.Equal("15:0", run.Label(Boss + "BossAttackTime", 0));
        Assert.NotEqual("Slime King", run.Label(Boss + "BossName", 1));
        Assert.True(run.Shows(Stage + "FightBoss", 1));
        Assert.False(run.Shows(Boss + "BossTime_Bar", 1));
        Assert.Equal("Slime King", run.Label(Boss + "BossName", 2));
        Assert.Equal("60", run.Label(Boss + "BossBlod", 2));
        Assert.Equal("29:0", run.Label(Boss + "BossAttackTime", 2));
        Assert.True(run.Shows(Stage + "LeaveBoss", 2));
        Assert.NotEqual("Slime King", run.Label(Boss + "BossName", 3));
        Assert.True(run.Shows(Stage + "FightBoss", 3));
        Assert.False(run.Shows(Boss + "BossTime_Bar", 3));
    }

    [Fact]
    public void CoinsFlyToTheGoldAndAClickedCoinGoesAtOnce()
    {
        // Screen 0 is taken before any coin is collected, so gold still reads 0. The clicked coin
        // brings its 2 gold within the second. By screen 2 no coin is left on the field.
        HostRun run = HostRun.Start("wait 3\n" + Kills(1, 10) + "screen\nclick NGUI_Main(Clone)/Coins/Coin(Clone)\n"
            + "wait 1\nscreen\nwait 4\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("0", run.Label(Main + "playerInfo/PlayerGold/Value", 0));
        Assert.Equal("2", run.Label(Main + "playerInfo/PlayerGold/Value", 1));
        Assert.Equal("2", run.Label(Main + "Coins/CoinsFlyString(Clone)", 1));
        Assert.Equal("2", run.Label(Main + "playerInfo/PlayerGold/Value", 2));
        Assert.DoesNotContain("Coin(Clone)", run.Screen(2));
    }

    [Fact]
    public void AHiredHeroHitsTheMonsterEveryAttackSpeedSeconds()
    {
        string hero = "NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item0/Button";
        // The first two gates, with 10- and 15-tap monsters and 60- and 90-tap bosses, reach gate
        // 3, where the monster has 23 HP. Hero 0 adds 5 DPS. Each later screen sees one more
        // 5-damage hit: 23, 18, 13.
        HostRun run = HostRun.Start("wait 3\n" + Kills(10, 10) + Kills(1, 60) + Kills(10, 15) + Kills(1, 90)
            + "click NGUI_PlayerInfo(Clone)/Tab/HeroBtn\nclick " + hero + "\nscreen\nwait 1.5\nscreen\nwait 1\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("3", run.Label(Stage + "CurGateTxt", 0));
        Assert.Equal("23", run.Label(Boss + "BossBlod", 0));
        Assert.Equal("5", run.Label(Main + "playerInfo/HeroDps_Value", 0));
        Assert.Equal("18", run.Label(Boss + "BossBlod", 1));
        Assert.Equal("13", run.Label(Boss + "BossBlod", 2));
    }

    [Fact]
    public void EveryFifthGateShowsTheBannerThatHidesTheFairyUntilItCloses()
    {
        // One tap of 1E+4 kills any monster here. The first wait of 59 seconds gives the fairy
        // time to fly in before the banner covers it.
        string dir = SeededSave("f_stageid", "5", "f_curMonsterNum", "9", "f_TapDamage", "1E+4");
        string banner = "UIRoot/NGUI_NewStage(Clone)";
        string fairy = Main + "FairyFly/huiye(Clone)/huiye";
        // 4*11+10 single-tap kills are four gates of ten monsters and a boss, then ten more. The
        // two final taps bring screen 2 to gate 11, where the banner shows again.
        HostRun run = HostRun.Start("wait 59\n" + Tap + "wait 1\n" + Tap + "wait 1\n" + Tap + "wait 0.1\nscreen\n"
            + "wait 2.5\nscreen\n" + Kills(4 * 11 + 10, 1) + "repeat 2 " + Tap + "wait 0.1\nscreen\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Green Meadow!!", run.Label(banner + "/Stage_Name", 0));
        // The fairy is hidden while the banner shows. Screen 1, 2.5 seconds later, finds the
        // banner closed and the fairy visible again.
        Assert.True(run.Shows(fairy + " [hidden]", 0));
        Assert.False(run.Shows(banner, 1));
        Assert.True(run.Shows(fairy, 1) && !run.Shows(fairy + " [hidden]", 1));
        Assert.Equal("11", run.Label(Stage + "CurGateTxt", 2));
        Assert.True(run.Shows(banner, 2));
    }
}
