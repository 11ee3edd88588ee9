using System.Linq;
using Xunit;

/// <summary>
/// Artifacts, diamond perks, the fairy and achievements, driven
/// through the host as a player does. Relics come from bosses from gate 3 on, diamonds from
/// achievements.
/// </summary>
public class ArtifactFairyTests
{
    const string Main = "NGUI_Main(Clone)/";
    const string Info = "NGUI_PlayerInfo(Clone)/";
    const string Art = Info + "Window/ArtifactList/";
    const string Dia = Info + "Window/DiamondList/";
    const string Ach = "NGUI_Achievement(Clone)/";
    const string Row = "Scroll View/Grid/";

    /// <summary>Taps gate 1 to the guide's 1000 gold, spends it on 40 player levels, then taps on.</summary>
    static string Play(int taps) =>
        "wait 3\nrepeat 600 click BackGroundClick\nwait 5\nclick " + Info + "Tab/PlayerBtn\n" +
        "repeat 40 click " + Info + "Window/PlayerList/Scroll View/Grid/Item0/Button\n" +
        "click " + Info + "Window/CloseBtn\nrepeat " + taps + " click BackGroundClick\nwait 5\n";

    static string Claim(params int[] rows) =>
        "click " + Main + "functionBtns/AchievementBtn\nwait 0.1\n" +
        string.Concat(rows.Select(r => "click " + Ach + Row + "AchievementItem" + r + "/rewardBtn\n")) +
        "click " + Ach + "Btn_Return\n";

    /// <summary>A screen print of PATH (the host finds no path that ends in a slash).</summary>
    static string Show(string path) => "screen " + path.TrimEnd('/') + "\n";

    static int Progress(HostRun run, int n) =>
        int.Parse(run.Label("UIRoot/" + Main + "stageInfo/Gate_progress/Cur_progress", n).Split('/')[0]);

    [Fact]
    public void ArtifactIsBoughtWithRelicsLevelledUpAndSalvagedForDiamonds()
    {
        HostRun run = HostRun.Start(Play(3000) +
            "click " + Info + "Tab/ArtifactBtn\n" + Show(Art) +
            "click " + Art + Row + "ArtifactBuyItem\n" + Show(Art) + "screen NGUI_Effect(Clone)/EffectParent\n" +
            "click " + Art + Row + "Item0/Button\n" + Show(Art) +
            "click " + Art + Row + "Item0\nscreen NGUI_ArtifactItemInfo(Clone)\n" +
            "click NGUI_ArtifactItemInfo(Clone)/SureBtn\nscreen\n" +
            Claim(0, 1, 4, 6, 7, 7, 13) +
            "click " + Art + Row + "Item0\nclick NGUI_ArtifactItemInfo(Clone)/SureBtn\nscreen " + Info + "Window\n");
        Assert.DoesNotContain("Exception", run.Err);
        // Bosses of gates 3..6 gave 4 relics; the first artifact costs 1.
        Assert.Equal("4", run.Label(Art + "NumTxt", 0));
        Assert.Equal("1", run.Label(Art + Row + "ArtifactBuyItem/CostTxt", 0));
        Assert.False(run.Shows(Art + Row + "Item0", 0));
        // Bought: one row at level 1, the next costs 3, and the magic effect shows its icon.
        Assert.Equal("3", run.Label(Art + "NumTxt", 1));
        Assert.Equal("3", run.Label(Art + Row + "ArtifactBuyItem/CostTxt", 1));
        Assert.Equal("Lv.1", run.Label(Art + Row + "Item0/LevelTxt", 1));
        Assert.False(string.IsNullOrEmpty(run.Label(Art + Row + "Item0/NameTxt", 1)));
        Assert.Equal("30% all damage", run.Label(Art + "AddTxt", 1));
        Assert.True(run.Shows("NGUI_Effect(Clone)/EffectParent/magic(Clone)/IconPanel/Icon", 2));
        // Levelled up for 3 relics: the total bonus follows at once.
        Assert.Equal("0", run.Label(Art + "NumTxt", 3));
        Assert.Equal("Lv.2", run.Label(Art + Row + "Item0/LevelTxt", 3));
        Assert.Equal("60% all damage", run.Label(Art + "AddTxt", 3));
        Assert.True(run.Shows(Art + Row + "Item0/Button [disabled]", 3));
        // The info popup: current and next level, and the salvage price and refund.
        const string Pop = "NGUI_ArtifactItemInfo(Clone)/";
        Assert.Equal("Lv.2", run.Label(Pop + "AllInfo/CurLevelTxt", 4));
        Assert.Equal("+60%all damage", run.Label(Pop + "AllInfo/CurDamageTxt", 4));
        Assert.Equal("Next Level", run.Label(Pop + "AllInfo/NextLevelTxt", 4));
        Assert.Equal("+30%all damage", run.Label(Pop + "AllInfo/NextDamageTxt", 4));
        Assert.EndsWith("36", run.Label(Pop + "SureBtn/CostTxt", 4));
        Assert.Equal("Returns 4 relics", run.Label(Pop + "SureBtn/RedHeartTxt", 4));
        // Without 36 diamonds the popup only closes.
        Assert.False(run.Shows("UIRoot/" + Pop.TrimEnd('/'), 5));
        Assert.True(run.Shows("UIRoot/" + Art + Row + "Item0", 5));
        // With 40 diamonds from achievements: salvaged, the 4 relics are back, 4 diamonds left.
        Assert.Equal("4", run.Label(Art + "NumTxt", 6));
        Assert.False(run.Shows(Art + Row + "Item0", 6));
        Assert.Equal("1", run.Label(Art + Row + "ArtifactBuyItem/CostTxt", 6));
        Assert.Equal("0% all damage", run.Label(Art + "AddTxt", 6));
        Assert.Equal("4", run.Label(Dia + "NumTxt", 6));
    }

    /// <summary>A saved game with 10 relics buys three artifacts; the third cost 6 relics.</summary>
    [Fact]
    public void SalvagePriceFollowsTheRelicsSpentOnTheArtifact()
    {
        string dir = HostRun.EditSave(HostRun.Start("wait 3\nquit\n").DataDir, "t_PlayerInfo", "f_redHeart", "10");
        HostRun run = HostRun.Start("wait 3\nclick " + Info + "Tab/ArtifactBtn\nrepeat 3 click " + Art + Row + "ArtifactBuyItem\n"
            + "click " + Art + Row + "Item2\nscreen NGUI_ArtifactItemInfo(Clone)\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Returns 6 relics", run.Label("NGUI_ArtifactItemInfo(Clone)/SureBtn/RedHeartTxt"));
        // 2 ^ log10(6) + 35, the 6 counted once.
        Assert.EndsWith("36", run.Label("NGUI_ArtifactItemInfo(Clone)/SureBtn/CostTxt"));
    }

    [Fact]
    public void DiamondPerksPayGoldHalveTheMonsterAndTimedPerksEndThenCoolDown()
    {
        const string Gold = "UIRoot/" + Main + "playerInfo/PlayerGold/Value";
        const string Hp = "UIRoot/" + Main + "stageInfo/BossInfo/BossBlod";
        const string Diamonds = "UIRoot/" + Dia + "NumTxt";
        string use(int row) => "click " + Dia + Row + "Item" + row + "/Button\n";
        const string hold = "press BackGroundClick\nwait 3\nrelease BackGroundClick\n";
        HostRun run = HostRun.Start(Play(1200) + Claim(0, 1, 7, 7, 13) +
            "click " + Info + "Tab/DiamondBtn\nscreen\n" +
            use(0) + "wait 5\nscreen\n" +
            use(1) + "screen\n" +
            use(2) + hold + "screen\n" +
            use(2) + "wait 31\nscreen\n" +
            hold + use(2) + "screen\n" +
            use(0) + use(0) + "wait 5\nscreen\n" + use(1) + "screen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("30", run.Label(Diamonds, 0));
        Assert.Equal("Bonus Cash", run.Label("UIRoot/" + Dia + Row + "Item0/NameTxt", 0));
        // Bonus cash (5): gold drops.
        Assert.Equal("25", run.Label(Diamonds, 1));
        Assert.NotEqual(run.Label(Gold, 0), run.Label(Gold, 1));
        // Half HP (5): the monster loses half its HP.
        int hp = int.Parse(run.Label(Hp, 1));
        Assert.Equal("20", run.Label(Diamonds, 2));
        Assert.Equal(hp - hp / 2, int.Parse(run.Label(Hp, 2)));
        // Power of holding (10): holding the screen keeps hitting, so several monsters fall.
        Assert.Equal("10", run.Label(Diamonds, 3));
        Assert.True(Progress(run, 3) - Progress(run, 2) >= 3);
        // In use: a second purchase is refused.
        Assert.Equal("10", run.Label(Diamonds, 4));
        // After its 30 s a hold is one tap again, and the cooldown still refuses a purchase.
        Assert.Equal(1, Progress(run, 5) - Progress(run, 4));
        Assert.Equal("10", run.Label(Diamonds, 5));
        Assert.False(run.Shows("UIRoot/NGUI_Effect(Clone)/CloneAttackEffect/CloneEffect(Clone)", 5));
        // Bonus cash has no cooldown; then half HP is refused for want of diamonds.
        Assert.Equal("0", run.Label(Diamonds, 6));
        Assert.Equal(run.Label(Hp, 6), run.Label(Hp, 7));
    }

    [Fact]
    public void FairyFliesInLeavesAndItsBoxGivesGoldASkillOrTheAdPrompt()
    {
        const string Fly = Main + "FairyFly/";
        string script = "wait 62\n" + Show(Fly) + "wait 12\n" + Show(Fly) + "wait 48\n" +
            "click " + Fly + "huiye(Clone)\n" + Show(Fly);
        const int Draws = 15;
        for (int i = 0; i < Draws; i++)
        {
            if (i > 0) script += "wait 53\nclick " + Fly + "huiye(Clone)\n";
            script += "wait 1\nscreen " + Main + "FairySkill\nscreen NGUI_GGTip(Clone)\n" +
                "click NGUI_GGTip(Clone)/SureBtn\nscreen NGUI_GGTip(Clone)\n" +
                "wait 6\nscreen " + Main + "FairySkill\nscreen " + Main + "playerInfo/PlayerGold/Value\n";
        }
        HostRun run = HostRun.Start(script);
        Assert.DoesNotContain("Exception", run.Err);
        // A fairy flies in after FairyRefreshTime and leaves after FairyStayTime; the next one is
        // tapped and drops the box.
        Assert.True(run.Shows(Fly + "huiye(Clone)/huiye", 0));
        Assert.False(run.Shows(Fly + "huiye(Clone)", 1));
        Assert.True(run.Shows(Fly + "baowu(Clone)/box", 2));
        bool skill = false, gold = false, ad = false;
        string lastGold = "0";
        for (int i = 0; i < Draws; i++)
        {
            int n = 3 + i * 5;
            string desc = run.Label(Main + "FairySkill/DescTxt", n);
            // A timed skill counts down from its ActiveTime.
            if (run.Label(Main + "FairySkill/CoolDownTime", n) == "00:15" && !string.IsNullOrEmpty(desc))
                skill |= run.Label(Main + "FairySkill/CoolDownTime", n + 3) == "00:09";
            // Gold: the popup tells the amount, and the coins bring it.
            string goldNow = run.Label(Main + "playerInfo/PlayerGold/Value", n + 4);
            if (desc == "+20Gold")
                gold = gold || int.Parse(goldNow) == int.Parse(lastGold) + 20;
            lastGold = goldNow;
            // The ad prompt closes with its button.
            ad |= run.Shows("NGUI_GGTip(Clone)", n + 1) && !run.Shows("NGUI_GGTip(Clone)", n + 2);
        }
        Assert.True(skill, "a timed skill with its countdown");
        Assert.True(gold, "gold");
        Assert.True(ad, "the ad prompt, closed by its button");
    }

    [Fact]
    public void AchievementRewardPaysDiamondsAndMovesToTheNextTier()
    {
        const string R0 = Ach + Row + "AchievementItem0/";
        const string Fairy = Main + "FairyFly/huiye(Clone)";
        HostRun run = HostRun.Start("wait 3\nclick " + Main + "functionBtns/AchievementBtn\nwait 0.1\n" +
            "click " + Ach + "Btn_Return\n" + Show(Main + "FairyFly") +
            "repeat 600 click BackGroundClick\nwait 50\nclick " + Main + "functionBtns/AchievementBtn\nwait 0.1\n" +
            Show(Ach) + Show(Main + "FairyFly") + "click " + R0 + "rewardBtn\n" + Show(Ach) +
            "click " + Ach + "Btn_Return\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        // Hiding the fairy while none exists makes no fairy; the fairy that flies in later is
        // hidden while the panel is open and shown again when it closes.
        Assert.False(run.Shows(Fairy, 0));
        Assert.True(run.Shows(Fairy + "/huiye [hidden]", 2));
        Assert.True(run.Shows("UIRoot/" + Fairy + "/huiye", 4) && !run.Shows("UIRoot/" + Fairy + "/huiye [hidden]", 4));
        // One row per achievement, each with its star, goal, progress and reward.
        Assert.True(run.Shows(Ach + Row + "AchievementItem13/Texture", 1));
        Assert.False(run.Shows(Ach + Row + "AchievementItem14", 1));
        Assert.Equal("", run.Label(R0 + "star", 1));
        Assert.Equal("Kill 10 monsters", run.Label(R0 + "content", 1));
        Assert.EndsWith("/10", run.Label(R0 + "progressTxt", 1));
        Assert.Equal("5", run.Label(R0 + "rewardNum", 1));
        Assert.True(run.Shows(R0 + "rewardBtn", 1) && !run.Shows(R0 + "rewardBtn [disabled]", 1));
        Assert.True(run.Shows(Ach + Row + "AchievementItem2/rewardBtn [disabled]", 1));
        Assert.Equal("0", run.Label(Ach + "diamondNum", 1));
        // The reward pays 5 diamonds and the row moves to the next tier.
        Assert.Equal("5", run.Label(Ach + "diamondNum", 3));
        Assert.Equal("s", run.Label(R0 + "star", 3));
        Assert.Equal("Kill 100 monsters", run.Label(R0 + "content", 3));
        Assert.Equal("10", run.Label(R0 + "rewardNum", 3));
        Assert.True(run.Shows(R0 + "rewardBtn [disabled]", 3));
        Assert.False(run.Shows("UIRoot/" + Ach.TrimEnd('/'), 4));
    }
}
