using Xunit;

/// <summary>
/// Hire and level heroes, their skills and evolution, the new-hero marks, the hero info popup,
/// hero death and revive and the weapons panel.
/// </summary>
public class HeroTests
{
    const string Main = "UIRoot/NGUI_Main(Clone)/";
    const string Row = "UIRoot/NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item";
    const string Click = "click NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item";
    const string Diamonds = "UIRoot/NGUI_PlayerInfo(Clone)/Window/DiamondList/NumTxt";
    const string Tab = "UIRoot/NGUI_PlayerInfo(Clone)/Tab/";
    const string HeroTab = "click NGUI_PlayerInfo(Clone)/Tab/HeroBtn\n";
    const string HeroGuide = "click playerGuid/get_HeroGuid0/Button\nclick playerGuid/get_HeroGuid1/Button\n";
    const string Paid = "send firstCost PayResult {\"result\":\"0\",\"customParams\":\"\"}\n";

    /// <summary>
    /// Taps (damage 1) to gate 3: the guide's 1000 gold at "5/10" of gate 1, and at gate 3 1000 more
    /// and the hero tab; 2.07K gold.
    /// </summary>
    const string ToGateThree = "wait 3\nrepeat 1600 click BackGroundClick\nwait 5\n";

    /// <summary>
    /// A game saved at gate 3 with the hero guide done (so the hero tab shows on later starts), its
    /// t_PlayerInfo fields then replaced (name, value pairs).
    /// </summary>
    static string SavedAtGateThree(params string[] fields)
    {
        return HostRun.EditSave(HostRun.Start(ToGateThree + HeroGuide + "quit\n").DataDir, "t_PlayerInfo", fields);
    }

    [Fact]
    public void HireLevelUpFastButtonsAndASkill()
    {
        HostRun run = HostRun.Start(ToGateThree + HeroTab + "screen\nscreen Hero\n" + Click + "0/Button\nscreen\nscreen Hero\n"
            + "repeat 5 " + Click + "0/Button\nscreen\n" + Click + "0\n" + Click + "0/FastLevelUpBtnTen\nscreen\n"
            + Click + "0/SkillButton\nscreen\nwait 3\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Hire", run.Label(Row + "0/Button/UnlockTxt", 0));
        Assert.Equal("50", run.Label(Row + "0/Button/CostTxt", 0));
        Assert.Equal("2.07K", run.Label(Main + "playerInfo/PlayerGold/Value", 0));
        Assert.False(run.Shows("Hero/HeroModel(Clone)", 1));
        // Hired: level 1, its model under Hero, and its DPS counted.
        Assert.Equal("Lv.1", run.Label(Row + "0/LevelTxt", 2));
        Assert.Equal("DPS5", run.Label(Row + "0/DpsTxt", 2));
        Assert.Equal("5", run.Label(Main + "playerInfo/HeroDps_Value", 2));
        Assert.Equal("2.02K", run.Label(Main + "playerInfo/PlayerGold/Value", 2));
        Assert.Equal("Level Up", run.Label(Row + "0/Button/UnlockTxt", 2));
        Assert.True(run.Shows("Hero/HeroModel(Clone)", 3));
        // Five quick paid level-ups show the x10 and x100 buttons with their costs.
        Assert.Equal("Lv.6", run.Label(Row + "0/LevelTxt", 4));
        Assert.Equal("1.00K", run.Label(Row + "0/FastLevelUpBtnTen/CostTxt", 4));
        Assert.True(run.Shows(Row + "0/FastLevelUpBtnHundred [disabled]", 4));
        // While they show, a click on the row opens no info popup; x10 adds ten levels.
        Assert.False(run.Shows("UIRoot/NGUI_HeroSkillInfo(Clone)", 5));
        Assert.Equal("Lv.16", run.Label(Row + "0/LevelTxt", 5));
        Assert.Equal("DPS80", run.Label(Row + "0/DpsTxt", 5));
        Assert.Equal("80", run.Label(Main + "playerInfo/HeroDps_Value", 5));
        // Level 10 passed: the skill button replaces the level-up button until the skill is bought.
        Assert.False(run.Shows(Row + "0/Button", 5));
        Assert.Equal("500", run.Label(Row + "0/SkillButton/CostTxt", 5));
        Assert.Equal("Sharp Blade", run.Label(Row + "0/SkillButton/AddTxt", 5));
        Assert.True(run.Shows(Row + "0/SkillGrid/Skill0/Mask", 5));
        // The skill (this hero's damage +1, scaled by 0.1) is learned, the next one shows locked.
        Assert.Equal("717", run.Label(Main + "playerInfo/PlayerGold/Value", 5));
        Assert.Equal("217", run.Label(Main + "playerInfo/PlayerGold/Value", 6));
        Assert.Equal("DPS88", run.Label(Row + "0/DpsTxt", 6));
        Assert.Equal("88", run.Label(Main + "playerInfo/HeroDps_Value", 6));
        Assert.Equal("88 Total Hero DPS", run.Label("UIRoot/NGUI_PlayerInfo(Clone)/Window/HeroList/AddTxt", 6));
        Assert.False(run.Shows(Row + "0/SkillGrid/Skill0/Mask", 6));
        Assert.True(run.Shows(Row + "0/SkillGrid/Skill1/Mask", 6));
        Assert.False(run.Shows(Row + "0/SkillButton", 6));
        // The fast buttons hide 2.5 s after the last quick click.
        Assert.False(run.Shows(Row + "0/FastLevelUpBtnTen", 7));
    }

    /// <summary>
    /// A saved game with 2M gold: x100 stops at HeroEvolveLevel (100), the skill button sells the
    /// four skills and then the evolve row, which resets the skills, adds a level and makes every
    /// later level cost ten times as much.
    /// </summary>
    [Fact]
    public void AtTheEvolveLevelTheEvolveRowEvolvesTheHero()
    {
        string dir = SavedAtGateThree("f_coin", "2E+6");
        HostRun run = HostRun.Start("wait 3\n" + HeroTab + Click + "0/Button\nrepeat 5 " + Click + "0/Button\n"
            + Click + "0/FastLevelUpBtnHundred\nscreen\n" + Click + "0/FastLevelUpBtnTen\nrepeat 4 " + Click
            + "0/SkillButton\nscreen\n" + Click + "0/SkillButton\nscreen\nquit\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Lv.100", run.Label(Row + "0/LevelTxt", 0));
        Assert.Equal("1.20M", run.Label(Main + "playerInfo/PlayerGold/Value", 0));
        Assert.Equal("Sharp Blade", run.Label(Row + "0/SkillButton/AddTxt", 0));
        Assert.Equal("DPS500", run.Label(Row + "0/DpsTxt", 0));
        Assert.True(run.Shows(Row + "0/FastLevelUpBtnTen", 0));
        // x10 at the evolve level adds nothing; four skills later the evolve row is offered.
        Assert.Equal("Lv.100", run.Label(Row + "0/LevelTxt", 1));
        Assert.Equal("1.13M", run.Label(Main + "playerInfo/PlayerGold/Value", 1));
        Assert.Equal("Evolve", run.Label(Row + "0/SkillButton/AddTxt", 1));
        Assert.Equal("500.00K", run.Label(Row + "0/SkillButton/CostTxt", 1));
        Assert.Equal("DPS675", run.Label(Row + "0/DpsTxt", 1));
        Assert.False(run.Shows(Row + "0/SkillGrid/Skill3/Mask", 1));
        // Evolved: level 101, no skills (the first one locked again), the next level ten times dearer.
        Assert.Equal("637.93K", run.Label(Main + "playerInfo/PlayerGold/Value", 2));
        Assert.Equal("Lv.101", run.Label(Row + "0/LevelTxt", 2));
        Assert.Equal("DPS500", run.Label(Row + "0/DpsTxt", 2));
        Assert.Equal("500", run.Label(Main + "playerInfo/HeroDps_Value", 2));
        Assert.True(run.Shows(Row + "0/SkillGrid/Skill0/Mask", 2));
        Assert.False(run.Shows(Row + "0/SkillGrid/Skill1", 2));
        Assert.False(run.Shows(Row + "0/SkillButton", 2));
        Assert.Equal("642.26K", run.Label(Row + "0/Button/CostTxt", 2));
        Assert.Equal("9.08M", run.Label(Row + "0/FastLevelUpBtnTen/CostTxt", 2));
        // After a restart the hero is still evolved: level-up shown at its tenfold cost, no evolve row.
        HostRun next = HostRun.Start("wait 3\n" + HeroTab + "screen\n", dir);
        Assert.Equal("Lv.101", next.Label(Row + "0/LevelTxt"));
        Assert.Equal("642.26K", next.Label(Row + "0/Button/CostTxt"));
        Assert.False(next.Shows(Row + "0/SkillButton"));
    }

    /// <summary>
    /// The guide's gold covers heroes 1 to 3: the hero tab and their rows carry the new-hero mark,
    /// one more row (hero 4, not covered) shows unmarked; bought heroes lose the mark, and with
    /// no unbought hero covered the tab's mark goes.
    /// </summary>
    [Fact]
    public void NewHeroMarksShowForHeroesTheGoldCovers()
    {
        HostRun run = HostRun.Start(ToGateThree + "screen\n" + HeroTab + "screen\n" + Click + "2/Button\n"
            + Click + "1/Button\nscreen\n" + Click + "0/Button\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.True(run.Shows(Tab + "HeroBtn/NewHeroMark", 0));
        for (int i = 0; i < 3; i++) Assert.True(run.Shows(Row + i + "/newhero", 1));
        Assert.True(run.Shows(Row + "3/Button [disabled]", 1));
        Assert.False(run.Shows(Row + "3/newhero", 1));
        Assert.False(run.Shows(Row + "4", 1));
        Assert.True(run.Shows(Row + "0/newhero", 2));
        Assert.False(run.Shows(Row + "1/newhero", 2));
        Assert.False(run.Shows(Row + "2/newhero", 2));
        Assert.True(run.Shows(Tab + "HeroBtn/NewHeroMark", 2));
        Assert.Equal("1.02K", run.Label(Main + "playerInfo/PlayerGold/Value", 3));
        Assert.False(run.Shows(Row + "0/newhero", 3));
        Assert.False(run.Shows(Tab + "HeroBtn/NewHeroMark", 3));
    }

    [Fact]
    public void HeroRowOpensItsInfoWithItsSkillSlots()
    {
        HostRun run = HostRun.Start(ToGateThree + HeroTab + "repeat 10 " + Click + "0/Button\n" + Click + "0/SkillButton\n"
            + "wait 3\n" + Click + "0\nscreen\nclick NGUI_HeroSkillInfo(Clone)/CloseBtn\nscreen\n" + Click + "1\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        const string Info = "UIRoot/NGUI_HeroSkillInfo(Clone)/";
        Assert.Equal("Aric the Squire", run.Label(Info + "HeroNameTxt", 0));
        Assert.Equal("Lv.10", run.Label(Info + "HeroLevelTxt", 0));
        Assert.Equal("DPS:55", run.Label(Info + "HeroDpsTxt", 0));
        Assert.Equal("Aric the Squire fights at your side.", run.Label(Info + "HeroSkillIntro", 0));
        Assert.True(run.Shows(Info + "HeroIcon", 0));
        // Slot 0 holds the learned skill, the others are locked with their unlock level.
        Assert.Equal("Sharp Blade", run.Label(Info + "HeroSkillsGrid/Skill0/SkillName", 0));
        Assert.Equal("This hero's damage +1", run.Label(Info + "HeroSkillsGrid/Skill0/SkillEffect", 0));
        Assert.False(run.Shows(Info + "HeroSkillsGrid/Skill0/Mask", 0));
        Assert.Equal("", run.Label(Info + "HeroSkillsGrid/Skill0/UnlockTxt", 0));
        Assert.True(run.Shows(Info + "HeroSkillsGrid/Skill1/Mask", 0));
        Assert.Contains(Info + "HeroSkillsGrid/Skill1/UnlockTxt \"Unlock\nLv.25\"", run.Screen(0));
        Assert.Equal("Evolve", run.Label(Info + "HeroSkillsGrid/Skill4/SkillName", 0));
        Assert.False(run.Shows("UIRoot/NGUI_HeroSkillInfo(Clone)", 1));
        // A hero not hired yet shows level 0 and no damage.
        Assert.Equal("Bella the Archer", run.Label(Info + "HeroNameTxt", 2));
        Assert.Equal("Lv.0", run.Label(Info + "HeroLevelTxt", 2));
        Assert.Equal("DPS:0", run.Label(Info + "HeroDpsTxt", 2));
    }

    /// <summary>
    /// A game saved at gate 10 (HeroStartDeadGate) before its boss, hero 1 hired: four boss fights
    /// tapped once and lost; the death roll at 10 s of the fourth one kills the hero.
    /// </summary>
    const string LoseBossFightsAtGateTen = "wait 3\n" + HeroTab + Click + "0/Button\nclick BackGroundClick\nwait 31\n"
        + "click NGUI_Main(Clone)/stageInfo/FightBoss\nclick BackGroundClick\nwait 31\n"
        + "click NGUI_Main(Clone)/stageInfo/FightBoss\nclick BackGroundClick\nwait 31\n"
        + "click NGUI_Main(Clone)/stageInfo/FightBoss\nclick BackGroundClick\nwait 31\n";

    const string MonsterHp = "UIRoot/NGUI_Main(Clone)/stageInfo/BossInfo/BossBlod";

    [Fact]
    public void ALostBossFightKillsAHeroThatRevivesForADiamond()
    {
        string dir = SavedAtGateThree("f_stageid", "10", "f_curMonsterNum", "10", "f_diamond", "5");
        HostRun run = HostRun.Start(LoseBossFightsAtGateTen + "screen\nwait 3\nscreen\n" + Click + "0\nscreen\n"
            + "click NGUI_HeroReliveTip(Clone)/SureBtn\nwait 1.1\nscreen\nwait 3\nscreen\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("Reviving", run.Label(Row + "0/Mask/ReliveTxt", 0));
        Assert.Equal("00:04:59", run.Label(Row + "0/Mask/timeTxt", 0));
        Assert.Equal("00:04:56", run.Label(Row + "0/Mask/timeTxt", 1));
        // Dead, it deals no damage: the monster keeps its HP.
        Assert.Equal(run.Label(MonsterHp, 0), run.Label(MonsterHp, 1));
        // Its row opens the revive tip: one diamond for the time left.
        Assert.Equal("Spend 1 diamonds to revive now?", run.Label("UIRoot/NGUI_HeroReliveTip(Clone)/TitleTxt", 2));
        Assert.False(run.Shows("UIRoot/NGUI_HeroSkillInfo(Clone)", 2));
        Assert.Equal("5", run.Label(Diamonds, 2));
        Assert.False(run.Shows("UIRoot/NGUI_HeroReliveTip(Clone)", 3));
        Assert.False(run.Shows(Row + "0/Mask", 3));
        Assert.Equal("4", run.Label(Diamonds, 3));
        Assert.NotEqual(run.Label(MonsterHp, 3), run.Label(MonsterHp, 4));
    }

    [Fact]
    public void WithoutDiamondsTheTipStaysAndTheHeroRevivesWhenTheTimeRunsOut()
    {
        string dir = SavedAtGateThree("f_stageid", "10", "f_curMonsterNum", "10", "f_diamond", "0");
        HostRun run = HostRun.Start(LoseBossFightsAtGateTen + Click + "0\nclick NGUI_HeroReliveTip(Clone)/SureBtn\nscreen\n"
            + "click NGUI_HeroReliveTip(Clone)/CloseBtn\nwait 298\nscreen\nwait 1\nscreen\nwait 3\nscreen\n"
            + Click + "0\nscreen\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.True(run.Shows("UIRoot/NGUI_HeroReliveTip(Clone)", 0));
        Assert.True(run.Shows(Row + "0/Mask", 0));
        Assert.False(run.Shows("UIRoot/NGUI_HeroReliveTip(Clone)", 1));
        Assert.Equal("00:00:01", run.Label(Row + "0/Mask/timeTxt", 1));
        Assert.Equal(run.Label(MonsterHp, 1), run.Label(MonsterHp, 2));
        Assert.False(run.Shows(Row + "0/Mask", 2));
        Assert.NotEqual(run.Label(MonsterHp, 2), run.Label(MonsterHp, 3));
        // Alive again, its row opens the info popup.
        Assert.Equal("Aric the Squire", run.Label("UIRoot/NGUI_HeroSkillInfo(Clone)/HeroNameTxt", 4));
    }

    /// <summary>A prestige removes the hero models; a revive that comes due after it finds none.</summary>
    [Fact]
    public void AReviveDueAfterAPrestigeFindsNoRemovedHero()
    {
        string dir = SavedAtGateThree("f_level", "100");
        HostRun.Start("wait 3\n" + HeroTab + Click + "0/Button\nquit\n", dir);
        HostRun.EditSave(dir, "t_HeroData", "ReliveTime", "3");
        HostRun run = HostRun.Start("wait 1\nclick NGUI_PlayerInfo(Clone)/Tab/PlayerBtn\n"
            + "click NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/Item7/Button\n"
            + "click NGUI_PlayerResetting(Clone)/SureBtn\nwait 4\nscreen Hero\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.DoesNotContain("\nHero/", run.Screen());
    }

    /// <summary>
    /// War Cry (player level 30) is bought and used at gate 8 with hero 1 (5 a hit, every second)
    /// hired: hits of 7 (x1.5) come every 0.67 s while it runs, so 3 s take the swing under way
    /// at the click and four more (one a second would give two more).
    /// </summary>
    [Fact]
    public void WarCryMakesTheHeroesHitFaster()
    {
        string dir = SavedAtGateThree("f_level", "30", "f_coin", "1E+6", "f_stageid", "8");
        HostRun run = HostRun.Start("wait 3\n" + HeroTab + Click + "0/Button\nclick NGUI_PlayerInfo(Clone)/Tab/PlayerBtn\n"
            + "click NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/Item3/Button\nwait 1\n"
            + "click NGUI_Main(Clone)/playerInfo/Grid/Skill2\nscreen " + MonsterHp + "\nwait 3\nscreen " + MonsterHp + "\n", dir);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal(5 * 7, int.Parse(run.Label(MonsterHp, 0)) - int.Parse(run.Label(MonsterHp, 1)));
    }

    /// <summary>
    /// The weapon grid holds a slot per weapon; a slot selects its weapon. Weapon levels come from
    /// HeroWeaponUpgrade (a match reward, or the third first purchase, used here, paid by the test).
    /// </summary>
    [Fact]
    public void WeaponPanelShowsEveryWeaponAndUpgradesRaiseTheirHeroesDamage()
    {
        const string Weapon = "UIRoot/NGUI_Weapon(Clone)/";
        const string OpenWeapons = "click NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/WeaponItem\n";
        HostRun run = HostRun.Start(ToGateThree + HeroGuide + HeroTab + OpenWeapons + "screen\n"
            + "click NGUI_Weapon(Clone)/All_weapon/W01\nscreen\nclick NGUI_Weapon(Clone)/Quit\nscreen\n"
            + "click firstCost/icon0/Button\nclick firstCost/cost0/Buy\n" + Paid
            + "click firstCost/icon1/Button\nclick firstCost/cost1/Buy\n" + Paid
            + "click firstCost/icon2/Button\nclick firstCost/cost2/Buy\n" + Paid
            + Click + "1/Button\n" + OpenWeapons + "click NGUI_Weapon(Clone)/All_weapon/W01\nscreen\n" + Click + "1\nscreen\n");
        // The third offer's grants end in the code's one look at icons[3], past the three icons.
        Assert.StartsWith("System.IndexOutOfRangeException", Assert.Single(run.Exceptions()));
        for (int i = 0; i < 30; i++)
        {
            string slot = Weapon + "All_weapon/W" + i.ToString("00") + "/";
            Assert.Equal("0", run.Label(slot + "weapon_rank", 0));
            Assert.True(run.Shows(slot + "mask", 0));
        }
        Assert.Equal("0/30", run.Label(Weapon + "Buttom_Text/Number/CurrentNumber", 0));
        Assert.Equal("All hero damage +1", run.Label(Weapon + "Buttom_Text/Describe/Dps_txt", 0));
        Assert.Equal("Aric the Squire", run.Label(Weapon + "One_Weapon/weapon_name", 0));
        Assert.Equal("Bella the Archer", run.Label(Weapon + "One_Weapon/weapon_name", 1));
        Assert.Equal("0", run.Label(Weapon + "One_Weapon/weapon_rank", 1));
        Assert.False(run.Shows("UIRoot/NGUI_Weapon(Clone)", 2));
        // Ten upgrades on nine weapons: weapon 2 (hero 2's) among them, its bonus 0.5 raising the
        // damage of that hero, hired after them.
        Assert.Equal("9/30", run.Label(Weapon + "Buttom_Text/Number/CurrentNumber", 3));
        Assert.Equal("1", run.Label(Weapon + "One_Weapon/weapon_rank", 3));
        Assert.False(run.Shows(Weapon + "All_weapon/W01/mask", 3));
        Assert.Equal("DPS:21", run.Label("UIRoot/NGUI_HeroSkillInfo(Clone)/HeroDpsTxt", 4));
    }

    /// <summary>With every weapon at WeaponMaxLevel (10) the third offer's ten upgrades find none to raise.</summary>
    [Fact]
    public void WeaponUpgradesWithEveryWeaponAtTheMaxLevelChangeNothing()
    {
        string dir = HostRun.EditSave(SavedAtGateThree(), "t_WeaponData", "Level", "10");
        HostRun run = HostRun.Start("wait 3\nclick firstCost/icon0/Button\nclick firstCost/cost0/Buy\n" + Paid
            + "click firstCost/icon1/Button\nclick firstCost/cost1/Buy\n" + Paid
            + "click firstCost/icon2/Button\nclick firstCost/cost2/Buy\n" + Paid + HeroTab
            + "click NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/WeaponItem\nscreen\n", dir);
        // Only the icons[3] look of the third offer fails.
        Assert.StartsWith("System.IndexOutOfRangeException", Assert.Single(run.Exceptions()));
        Assert.Equal("30/30", run.Label("UIRoot/NGUI_Weapon(Clone)/Buttom_Text/Number/CurrentNumber"));
        Assert.Equal("10", run.Label("UIRoot/NGUI_Weapon(Clone)/All_weapon/W00/weapon_rank"));
    }
}
