using System.Linq;
using System.Text;
using Xunit;

/// <summary>
/// Player level-up, active skills, using them, player info and prestige, driven through the
/// player list of NGUI_PlayerInfo and the skill buttons of NGUI_Main.
/// </summary>
public class PlayerTests
{
    const string Main = "NGUI_Main(Clone)/";
    const string List = "NGUI_PlayerInfo(Clone)/Window/PlayerList/";
    const string Row = List + "Scroll View/Grid/Item";
    const string Skill = Main + "playerInfo/Grid/Skill";
    const string Hero = "NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item0/";
    const string Tab = "NGUI_PlayerInfo(Clone)/Tab/";

    static string U(string path) { return "UIRoot/" + path; }

    /// <summary>Six kills on gate 1: the guide pays 1000 gold at "5/10".</summary>
    static string GuideGold()
    {
        StringBuilder s = new StringBuilder("wait 2\n");
        for (int i = 0; i < 6; i++) s.Append("repeat 12 click BackGroundClick\nwait 1.5\n");
        return s.Append("wait 1\n").ToString();
    }

    /// <summary>
    /// Tapping through the gates and levelling the player with what the gold allows for
    /// levelBlocks rounds, then tapping for gold only. With hireHero the first hero is hired on
    /// the hero tab once the guide shows it (gate 3).
    /// </summary>
    static string Play(int levelBlocks, int goldBlocks, bool hireHero)
    {
        StringBuilder s = new StringBuilder("wait 2\n");
        for (int b = 0; b < levelBlocks + goldBlocks; b++)
        {
            s.Append("repeat 50 click BackGroundClick\n");
            if (b < levelBlocks && (b < 25 || b >= 28)) s.Append("repeat 5 click " + Row + "0/Button\n");
            s.Append("click " + Main + "stageInfo/FightBoss\n");
            if (hireHero && b == 27)
                s.Append("click " + Tab + "HeroBtn\nclick " + Hero + "Button\nclick " + Tab + "PlayerBtn\n");
        }
        return s.ToString();
    }

    static int Num(string label) { return int.Parse(label); }

    /// <summary>A display number: "4.03K" gives 4030.</summary>
    static double Big(string label)
    {
        double k = label.EndsWith("K") ? 1000 : label.EndsWith("M") ? 1000000 : 1;
        return double.Parse(label.TrimEnd('K', 'M'), System.Globalization.CultureInfo.InvariantCulture) * k;
    }

    static int Count(HostRun run, string path, int n)
    {
        return run.Screen(n).Split('\n').Count(l => l == path);
    }

    [Fact]
    public void LevelUpSpendsTheGoldAndRaisesTapDamageTenAtOnceAboveTheFastLevel()
    {
        HostRun run = HostRun.Start("wait 2\nscreen\n" + GuideGold() + "screen\n"
            + "click " + Row + "0/Button\nscreen\n"
            + "repeat 14 click " + Row + "0/Button\nscreen\n"
            + "click " + Row + "0/FastLevelUpBtnTen\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        // Start: the player tab is on, so the window shows the player list with its eight rows.
        Assert.True(run.Shows(U(Tab.TrimEnd('/')), 0));
        for (int i = 0; i < 8; i++) Assert.True(run.Shows(U(Row + i), 0));
        Assert.Equal("Lv.1", run.Label(U(Row + "0/LevelTxt"), 0));
        Assert.True(run.Shows(U(Row + "0/Button") + " [disabled]", 0));
        Assert.True(run.Shows(U(Row + "7/Button") + " [disabled]", 0));
        // Level 2 for the shown cost; tap damage follows.
        Assert.False(run.Shows(U(Row + "0/Button") + " [disabled]", 1));
        Assert.Equal("6", run.Label(U(Row + "0/Button/CostTxt"), 1));
        Assert.Equal("Lv.2", run.Label(U(Row + "0/LevelTxt"), 2));
        Assert.Equal("DMG:2", run.Label(U(Row + "0/ContenTxt"), 2));
        Assert.Equal("2", run.Label(U(Main + "playerInfo/TapDps_Value"), 2));
        Assert.Equal("7", run.Label(U(Row + "0/Button/CostTxt"), 2));
        Assert.Equal(run.Label(U(Main + "playerInfo/PlayerGold/Value"), 2), run.Label(U(List + "NumTxt"), 2));
        // Five paid clicks above level 10 show x10 and x100; x100 costs more than the gold.
        Assert.Equal("Lv.16", run.Label(U(Row + "0/LevelTxt"), 3));
        int gold = Num(run.Label(U(List + "NumTxt"), 3));
        int ten = Num(run.Label(U(Row + "0/FastLevelUpBtnTen/CostTxt"), 3));
        Assert.True(run.Shows(U(Row + "0/FastLevelUpBtnTen"), 3));
        Assert.False(run.Shows(U(Row + "0/FastLevelUpBtnTen") + " [disabled]", 3));
        Assert.True(run.Shows(U(Row + "0/FastLevelUpBtnHundred") + " [disabled]", 3));
        Assert.True(ten <= gold);
        // x10: ten levels for the summed cost.
        Assert.Equal("Lv.26", run.Label(U(Row + "0/LevelTxt"), 4));
        Assert.Equal((gold - ten).ToString(), run.Label(U(List + "NumTxt"), 4));
        string dmg = run.Label(U(Row + "0/ContenTxt"), 4);
        Assert.Equal("DMG:" + run.Label(U(Main + "playerInfo/TapDps_Value"), 4), dmg);
        Assert.True(Num(dmg.Substring(4)) > Num(run.Label(U(Row + "0/ContenTxt"), 3).Substring(4)));
    }

    [Fact]
    public void SkillRowUnlocksAtItsLevelForItsCostAndShowsItsButton()
    {
        HostRun run = HostRun.Start(GuideGold()
            + "repeat 8 click " + Row + "0/Button\nclick " + Row + "1/Button\nscreen\n"
            + "click " + Row + "0/Button\nclick " + Row + "1/Button\nscreen\n"
            + "click " + Row + "1/Button\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        // Level 9: gold enough, level short.
        Assert.Equal("Lv.9", run.Label(U(Row + "0/LevelTxt"), 0));
        Assert.True(Num(run.Label(U(List + "NumTxt"), 0)) > 190);
        Assert.True(run.Shows(U(Row + "1/Button") + " [disabled]", 0));
        Assert.Equal("Lv.0", run.Label(U(Row + "1/LevelTxt"), 0));
        Assert.False(run.Shows(U(Skill + "0"), 0));
        // Level 10: unlocked for 190, its button appears in the main grid.
        int gold = Num(run.Label(U(List + "NumTxt"), 0)) - Num(run.Label(U(Row + "0/Button/CostTxt"), 0));
        Assert.Equal("Lv.1", run.Label(U(Row + "1/LevelTxt"), 1));
        Assert.Equal((gold - 190).ToString(), run.Label(U(List + "NumTxt"), 1));
        Assert.True(run.Shows(U(Skill + "0"), 1));
        Assert.False(run.Shows(U(Skill + "1"), 1));
        // Levelled up: a bigger hit for the next cost.
        Assert.Equal("Lv.2", run.Label(U(Row + "1/LevelTxt"), 2));
        Assert.Equal("Deals 30x tap damage at once", run.Label(U(Row + "1/ContenTxt"), 2));
        Assert.Equal((gold - 190 - 369).ToString(), run.Label(U(List + "NumTxt"), 2));
        Assert.True(run.Shows(U(Row + "2/Button") + " [disabled]", 2));
    }

    [Fact]
    public void SkillButtonHitsThenCoolsDownAndComesBack()
    {
        HostRun run = HostRun.Start(GuideGold()
            + "repeat 9 click " + Row + "0/Button\nclick " + Row + "1/Button\nwait 2\nscreen\n"
            + "click " + Skill + "0\nscreen\nwait 150\nscreen\nwait 150\nscreen\n"
            + "click " + Skill + "0\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("10", run.Label(U(Main + "stageInfo/BossInfo/BossBlod"), 0));
        // One heavy hit of 20x tap damage, then the cooldown runs on the disabled button.
        Assert.Equal("0", run.Label(U(Main + "stageInfo/BossInfo/BossBlod"), 1));
        Assert.True(run.Shows(U(Skill + "0") + " [disabled]", 1));
        Assert.Equal("04:59", run.Label(U(Skill + "0/timer"), 1));
        Assert.True(run.Shows(U(Skill + "0/CoolDownMask") + " slider=1.00", 1));
        Assert.Equal("02:29", run.Label(U(Skill + "0/timer"), 2));
        Assert.True(run.Shows(U(Skill + "0/CoolDownMask") + " slider=0.50", 2));
        // Cooldown over: enabled and usable again.
        Assert.False(run.Shows(U(Skill + "0") + " [disabled]", 3));
        Assert.Equal("", run.Label(U(Skill + "0/timer"), 3));
        Assert.True(run.Shows(U(Skill + "0") + " [disabled]", 4));
        Assert.Equal("04:59", run.Label(U(Skill + "0/timer"), 4));
    }

    [Fact]
    public void CooldownRunningAtQuitGoesOnAfterTheRestart()
    {
        HostRun first = HostRun.Start(GuideGold()
            + "repeat 9 click " + Row + "0/Button\nclick " + Row + "1/Button\nclick " + Skill + "0\nwait 100\nquit\n");
        Assert.DoesNotContain("Exception", first.Err);
        // NGUI_Main.Start restarts the saved cooldown before the button's own Start.
        HostRun run = HostRun.Start("wait 1\nscreen\nwait 200\nscreen\n", first.DataDir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("03:19", run.Label(U(Skill + "0/timer"), 0));
        Assert.True(run.Shows(U(Skill + "0/CoolDownMask") + " slider=0.66", 0));
        Assert.Equal("", run.Label(U(Skill + "0/timer"), 1));
        Assert.False(run.Shows(U(Skill + "0") + " [disabled]", 1));
    }

    [Fact]
    public void PlayerRowOpensThePlayerInfoAndCloseBtnClosesIt()
    {
        const string Info = "NGUI_PlayerSkillInfo(Clone)/";
        HostRun run = HostRun.Start(GuideGold()
            + "repeat 9 click " + Row + "0/Button\nclick " + Row + "1/Button\n"
            + "click " + Row + "3\nscreen\nclick " + Info + "CloseBtn\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Lv.10", run.Label(U(Info + "PlayerLevelTxt")));
        Assert.Equal("Tap Damage:" + run.Label(U(Main + "playerInfo/TapDps_Value")), run.Label(U(Info + "PlayerDpsTxt")));
        // One slot per skill in PlayerData.Skills order, masked below its level, then prestige.
        Assert.Equal("Heavenly Strike", run.Label(U(Info + "PlayerSkillsGrid/Skill0/SkillName")));
        Assert.False(run.Shows(U(Info + "PlayerSkillsGrid/Skill0/Mask")));
        Assert.Equal("Duration:0s | Cooldown:300s", run.Label(U(Info + "PlayerSkillsGrid/Skill0/SkillCoolDownTime")));
        Assert.Equal("Shadow Clone", run.Label(U(Info + "PlayerSkillsGrid/Skill3/SkillName")));
        Assert.True(run.Shows(U(Info + "PlayerSkillsGrid/Skill3/Mask")));
        Assert.Equal("Hand of Midas", run.Label(U(Info + "PlayerSkillsGrid/Skill5/SkillName")));
        Assert.Equal("Prestige", run.Label(U(Info + "PlayerSkillsGrid/Skill6/SkillName")));
        Assert.True(run.Shows(U(Info + "PlayerSkillsGrid/Skill6/Mask")));
        Assert.False(run.Shows(U(Info.TrimEnd('/')), 1));
    }

    [Fact]
    public void EverySkillTypeTakesEffectAndEndsWithItsDuration()
    {
        const string Stats = "UIRoot/NGUI_DataStatistical(Clone)/CurStatisticalInfo/";
        string stats = "click " + Main + "functionBtns/SettingBtn\nclick NGUI_GameSetting(Clone)/FunctionBtns/StatisticalBtn\n"
            + "screen " + Stats.TrimEnd('/') + "\nclick NGUI_DataStatistical(Clone)/CloseBtn\nclick NGUI_GameSetting(Clone)/CloseBtn\n";
        string hp = U(Main + "stageInfo/BossInfo/BossBlod"), tap = U(Main + "playerInfo/TapDps_Value");
        string coin = U(Main + "Coins/Coin(Clone)");
        StringBuilder s = new StringBuilder(Play(150, 30, false));
        for (int i = 1; i <= 6; i++) s.Append("click " + Row + i + "/Button\n");
        s.Append("wait 5\nclick BackGroundClick\nscreen UIRoot/" + Main.TrimEnd('/') + "\n");         // 0
        s.Append("click " + Skill + "5\nclick BackGroundClick\nscreen UIRoot/" + Main.TrimEnd('/') + "\n"); // 1: Midas
        for (int i = 1; i <= 4; i++) s.Append("click " + Skill + i + "\n");
        s.Append("screen " + U(Main + "playerInfo") + "\n" + stats);                          // 2, 3
        for (int i = 0; i < 5; i++) s.Append("wait 0.4\nscreen " + hp + "\n");                // 4..8
        s.Append("wait 30\nscreen " + U(Main + "playerInfo") + "\nscreen UIRoot/NGUI_Effect(Clone)\n"); // 9, 10
        s.Append("screen " + hp + "\nwait 1\nscreen " + hp + "\n" + stats);                    // 11, 12, 13
        HostRun run = HostRun.Start(s.ToString());
        Assert.DoesNotContain("Exception", run.Err);
        for (int i = 0; i < 6; i++) Assert.True(run.Shows(U(Skill + i), 0));
        // Hand of Midas: a tap that does not kill drops gold only while the skill runs.
        Assert.Equal(0, Count(run, coin, 0));
        Assert.NotEqual("0", run.Label(hp, 1));
        Assert.True(Count(run, coin, 1) > 0);
        // Berserker Rage: tap damage x1.5; the others show their 30 s duration.
        double before = Big(run.Label(tap, 0));
        Assert.InRange(Big(run.Label(tap, 2)) / before, 1.45, 1.55);
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(run.Shows(U(Skill + i) + " [disabled]", 2));
            Assert.StartsWith("00:", run.Label(U(Skill + i + "/timer"), 2));
        }
        // Critical Strike +0.15 on 0.02, and the rage's bonus, while they run.
        Assert.Equal("0.17", run.Label(Stats + "CriticalChanceTxt", 3));
        Assert.Equal("0.5", run.Label(Stats + "TapDamageTxt", 3));
        // Shadow Clone hits with no tap.
        Assert.True(Enumerable.Range(4, 5).Select(n => run.Label(hp, n)).Distinct().Count() > 1);
        // Durations over: tap damage back, clone and its effect gone, cooldowns shown.
        Assert.Equal(before, Big(run.Label(tap, 9)));
        Assert.True(run.Shows(U(Skill + "3") + " [disabled]", 9));
        Assert.True(string.CompareOrdinal(run.Label(U(Skill + "3/timer"), 9), "09:00") > 0);
        Assert.False(run.Shows("UIRoot/NGUI_Effect(Clone)/CloneAttackEffect/CloneEffect(Clone)", 10));
        Assert.Equal(run.Label(hp, 11), run.Label(hp, 12));
        Assert.Equal("0.02", run.Label(Stats + "CriticalChanceTxt", 13));
        Assert.Equal("0", run.Label(Stats + "TapDamageTxt", 13));
    }

    [Fact]
    public void PrestigeAddsTheShownRelicsAndStartsOver()
    {
        const string Panel = "NGUI_PlayerResetting(Clone)/";
        const string Relics = "NGUI_PlayerInfo(Clone)/Window/ArtifactList/NumTxt";
        // Past PrestigeLevel (100), a hero at level 50 (its skills of levels 10 and 25 bought)
        // lifts the level bonus; a skill runs and coins are in the air when Sure is clicked.
        string script = Play(230, 10, true)
            + "click " + Tab + "HeroBtn\nrepeat 12 click " + Hero + "Button\nclick " + Hero + "SkillButton\n"
            + "repeat 15 click " + Hero + "Button\nclick " + Hero + "SkillButton\nrepeat 30 click " + Hero + "Button\n"
            + "click " + Tab + "PlayerBtn\nclick " + Row + "5/Button\nclick " + Skill + "4\n"
            + "repeat 10 click BackGroundClick\nclick " + Row + "7/Button\nscreen\nscreen Hero\n"
            + "click " + Panel + "CancelBtn\nscreen\n"
            + "click " + Row + "7/Button\nclick " + Panel + "SureBtn\nscreen\nscreen Hero\n";
        HostRun run = HostRun.Start(script);
        Assert.DoesNotContain("Exception", run.Err);
        int level = Num(run.Label(U(Row + "0/LevelTxt"), 0).Substring(3));
        Assert.InRange(level, 100, 149);
        Assert.Equal("Lv.50", run.Label(U(Hero + "LevelTxt"), 0));
        Assert.True(run.Shows(U(Main + "Coins/Coin(Clone)"), 0));
        Assert.Contains("\nHero/", run.Screen(1));
        // (player + hero levels) / 50, the gate bonus, doubled for a team with no dead hero.
        int levelBonus = Num(run.Label(U(Panel + "HeroBonusNumTxt"), 0));
        int gateBonus = Num(run.Label(U(Panel + "GateBonusNumTxt"), 0));
        Assert.Equal((level + 50) / 50, levelBonus);
        Assert.Equal((levelBonus + gateBonus).ToString(), run.Label(U(Panel + "FullTeamBonusNumTxt"), 0));
        string total = run.Label(U(Panel + "TotalBonusNumTxt"), 0);
        Assert.Equal((2 * (levelBonus + gateBonus)).ToString(), total);
        int relics = Num(run.Label(U(Relics), 0));
        // Cancel closes and changes nothing.
        Assert.False(run.Shows(U(Panel.TrimEnd('/')), 2));
        Assert.Equal("Lv." + level, run.Label(U(Row + "0/LevelTxt"), 2));
        // Sure: the relics shown, gate 1, level 1, no gold, no heroes, skills back to level 0.
        Assert.False(run.Shows(U(Panel.TrimEnd('/')), 3));
        Assert.Equal((relics + Num(total)).ToString(), run.Label(U(Relics), 3));
        Assert.Equal("1", run.Label(U(Main + "stageInfo/CurGateTxt"), 3));
        Assert.Equal("1/10", run.Label(U(Main + "stageInfo/Gate_progress/Cur_progress"), 3));
        Assert.Equal("0", run.Label(U(Main + "playerInfo/PlayerGold/Value"), 3));
        Assert.Equal("1", run.Label(U(Main + "playerInfo/TapDps_Value"), 3));
        Assert.Equal("0", run.Label(U(Main + "playerInfo/HeroDps_Value"), 3));
        Assert.Equal("Lv.1", run.Label(U(Row + "0/LevelTxt"), 3));
        for (int i = 1; i <= 6; i++)
        {
            Assert.Equal("Lv.0", run.Label(U(Row + i + "/LevelTxt"), 3));
            Assert.False(run.Shows(U(Skill + (i - 1)), 3));
        }
        Assert.True(run.Shows(U(Row + "7/Button") + " [disabled]", 3));
        Assert.DoesNotContain("\nHero/", run.Screen(4));
    }
}
