/*
 * Checks the loaded tables, the big-number display helpers and the growth cache by calling them
 * directly, with no game run. The static constructor loads the tables once, so every fact reads
 * the same loaded managers. The growth test clears BigNumDataMgr first, so its expected values
 * come only from its own calls.
 */
using System.Linq;
using W3b.Sine;
using Xunit;

/// <summary>
/// In this process: the 15 tables load through CfgMgr and answer the lookups the game
/// makes; BigMathTool's display forms; BigNumDataMgr's cached growth.
/// </summary>
public class CoreTests
{
    /// <summary>
    /// Runs once, before the class is first used, so InitCfg is not repeated for each test.
    /// </summary>
    static CoreTests()
    {
        BSingleton<CfgMgr>.Instance.InitCfg();
    }

    [Fact]
    public void TablesLoadAndAnswerTheGamesLookups()
    {
        Assert.Equal(100, StageConfigMgr.Instance.ItemTable.Count);
        PlayerStage stage = BSingleton<PlayerStage>.Instance;
        // Gate names repeat every 100 gates: gates 1 and 101 match, and so do gates 100 and 200.
        Assert.Equal(stage.GetGateName(1), stage.GetGateName(101));
        Assert.Equal(stage.GetGateName(100), stage.GetGateName(200));
        Assert.Equal(30, HeroConfigMgr.Instance.ItemTable.Count);
        Assert.Equal(5u, HeroConfigMgr.Instance.ItemTable.Values[4].HeroId);
        var group = HeroSkillConfigMgr.Instance.GetGroup(1);
        Assert.Equal(10u, group[group.Count - 1].SkillType);
        // All but the last of hero 1's skills must unlock in ascending level order; the last one
        // is checked by its type on the line above instead.
        Assert.True(group.Take(group.Count - 1).Select(s => s.UnlockLevel).SequenceEqual(group.Take(group.Count - 1).Select(s => s.UnlockLevel).OrderBy(l => l)));
        Assert.Equal(6, ActiveSkillConfigMgr.Instance.ItemTable.Values.Count(s => s.Owner == " "));
        Assert.Equal(102u, ActiveSkillConfigMgr.Instance.GetConfig(904).SkillType);
    }

    [Fact]
    public void BigNumbersShowWithUnitsCutNotRounded()
    {
        // Digits are cut, not rounded: 999.99 gives 999 and 1999 gives 1.99K, not 2.00K. Past the
        // zz unit (1e90), 1e96 falls back to e notation.
        Assert.Equal("999", BigMathTool.GetBigNumDes(BigNum.Create("999.99")));
        Assert.Equal("1.99K", BigMathTool.GetBigNumDes(BigNum.Create("1999")));
        Assert.Equal("123.45K", BigMathTool.GetBigNumDes(BigNum.Create("123456")));
        Assert.Equal("1.23M", BigMathTool.GetBigNumDes(BigNum.Create("1234567")));
        Assert.Equal("1.00T", BigMathTool.GetBigNumDes(BigNum.Create("1000000000000")));
        Assert.Equal("1.00aa", BigMathTool.GetBigNumDes(BigNum.Create("1" + new string('0', 15))));
        Assert.Equal("1.00zz", BigMathTool.GetBigNumDes(BigNum.Create("1" + new string('0', 90))));
        Assert.Equal("1.00e+96", BigMathTool.GetBigNumDes(BigNum.Create("1" + new string('0', 96))));
        Assert.Equal("1.23E+6", BigMathTool.BigNumToString(BigNum.Create("1234567")));
        Assert.Equal(BigNum.Create("1230000"), BigMathTool.StringToBigNum("1.23E+6"));
        Assert.Equal(BigNum.Create("2"), BigMathTool.Flooring(BigNum.Create("2.7")));
        Assert.Equal(BigNum.Create("3"), BigMathTool.Ceiling(BigNum.Create("2.3")));
        Assert.Equal(BigNum.Create("2"), BigMathTool.Ceiling(BigNum.Create("2")));
        // 3/29 is 0.1034…, which is cut to two places as 0.10.
        Assert.Equal("0.10", BigMathTool.GetPointValue(BigNum.Create("3") / BigNum.Create("29"), 2));
    }

    [Fact]
    public void GrowthIsCachedAndContinuesFromTheLastLevel()
    {
        BigNumDataMgr.ClearData();
        BigNum exp = BigNum.Create("1.1");
        // 100 × 1.1^(3−1) = 121, and the repeated call must give the same 121. Level 4 continues
        // from it: 121 × 1.1 = 133.1, expected as 133.
        Assert.Equal(BigNum.Create("121"), BigNumDataMgr.MathAction("curve", (BigNum)100, 3, exp, 1));
        Assert.Equal(BigNum.Create("121"), BigNumDataMgr.MathAction("curve", (BigNum)100, 3, exp, 1));
        Assert.Equal(BigNum.Create("133"), BigNumDataMgr.MathAction("curve", (BigNum)100, 4, exp, 1));
        Assert.Equal(BigNum.Create("3"), BigNumDataMgr.MathAction_Damage("damage", 3, exp));
        Assert.Equal(BigNum.Create("5"), BigNumDataMgr.MathAction_Damage("damage", 4, exp));
        // 1000 plus 15% is the expected 1150.
        Assert.Equal(BigNum.Create("1150"), BigNumDataMgr.MathAction("percent", (BigNum)1000, 1, exp, 1, 0.15f));
    }
}
