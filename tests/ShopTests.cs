/*
 * Drives the program through scripted HostRun sessions and checks the diamond count, offer icons
 * and popups captured by the script's screen commands. Each test builds one script from the shared
 * step constants, so the order of joining is the order of play: reach gate 3, open the diamond
 * tab, tap, then send billing answers. Label and Shows take an optional index that, as the asserts
 * line up, counts screen commands from zero. A session started with an earlier session's DataDir
 * sees what that session saved.
 */
using Xunit;

/// <summary>
/// Diamond shop rows, the first-purchase offer and the FairyDiamond pay popups, all through the
/// billing stand-in, which never answers paid: only the test's own
/// `send firstCost PayResult` with result "0" sets a purchase paid.
/// </summary>
public class ShopTests
{
    const string Diamonds = "NGUI_PlayerInfo(Clone)/Window/DiamondList/NumTxt";
    /// <summary>
    /// Result "0" is the paid answer; the closing newline lets it sit between other steps.
    /// </summary>
    const string Paid = "send firstCost PayResult {\"result\":\"0\",\"customParams\":\"\"}\n";
    // Taps until gate 3, where the guide shows the diamond tab and the hero guide.
    const string ToGate3 = "wait 1\nrepeat 1700 click BackGroundClick\nwait 1\n";
    const string OpenShop = "click NGUI_PlayerInfo(Clone)/Tab/DiamondBtn\n";
    /// <summary>
    /// Both hero guide buttons are tapped before the offer taps, as every firstCost test does.
    /// </summary>
    const string HeroGuide = "click playerGuid/get_HeroGuid0/Button\nclick playerGuid/get_HeroGuid1/Button\nwait 1\n";
    const string ShowDiamonds = "screen " + Diamonds + "\n";

    [Fact]
    public void ShopRowAsksToPayAndOnlyAPaidAnswerAddsThePackOnce()
    {
        // Screens: 0 is row Item4, 1 after its tap, 2 after one paid answer, 3 after a second; the
        // count goes 0, 100, 100, so the second answer finds no open request.
        HostRun run = HostRun.Start(ToGate3 + OpenShop
            + "screen NGUI_PlayerInfo(Clone)/Window/DiamondList/Scroll View/Grid/Item4\n"
            + "click NGUI_PlayerInfo(Clone)/Window/DiamondList/Scroll View/Grid/Item4/Button\nwait 1\n" + ShowDiamonds
            + Paid + ShowDiamonds + Paid + ShowDiamonds);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("100 Diamonds", run.Label("NGUI_PlayerInfo(Clone)/Window/DiamondList/Scroll View/Grid/Item4/NameTxt"));
        Assert.Equal("0", run.Label(Diamonds, 1));
        Assert.Equal("100", run.Label(Diamonds, 2));
        Assert.Equal("100", run.Label(Diamonds, 3));
    }

    [Fact]
    public void NoRequestOrAFailedAnswerGrantsNothing()
    {
        // A paid answer sent before any row is tapped leaves 0 at screen 0; tapping Item5 and
        // answering result "1" still leaves 0 at screen 1.
        HostRun run = HostRun.Start(ToGate3 + OpenShop + Paid + ShowDiamonds
            + "click NGUI_PlayerInfo(Clone)/Window/DiamondList/Scroll View/Grid/Item5/Button\n"
            + "send firstCost PayResult {\"result\":\"1\",\"customParams\":\"\"}\n" + ShowDiamonds);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("0", run.Label(Diamonds, 0));
        Assert.Equal("0", run.Label(Diamonds, 1));
    }

    [Fact]
    public void FirstPurchaseOffersComeAfterTheHeroGuideAndGrantOnlyWhenPaid()
    {
        // Screens: 0 at gate 3 before the guide, 1 the offer panel, 2 after Buy with no answer, 3
        // after the first paid answer, 4 the hero model, 5 after all three offers.
        HostRun run = HostRun.Start(ToGate3 + "screen\n" + HeroGuide + OpenShop
            + "screen firstCost\nclick firstCost/icon0/Button\nclick firstCost/cost0/Buy\nwait 1\n" + ShowDiamonds
            + Paid + "screen\nscreen HeroModel(Clone)\n"
            + "click firstCost/icon1/Button\nclick firstCost/cost1/Buy\n" + Paid
            + "click firstCost/icon2/Button\nclick firstCost/cost2/Buy\n" + Paid + "screen\n");
        // After the third offer's grants the code shows icons[3], past the three icons: that one exception.
        Assert.StartsWith("System.IndexOutOfRangeException", Assert.Single(run.Exceptions()));
        Assert.False(run.Shows("UIRoot/firstCost", 0));
        Assert.True(run.Shows("firstCost/icon0/Button", 1));
        Assert.Equal("0", run.Label(Diamonds, 2));
        // The first paid offer moves diamonds from 0 to 360 and artifacts to 3; by screen 5 the
        // other two offers have raised them to 3.36K and 9.
        Assert.Equal("360", run.Label("UIRoot/" + Diamonds, 3));
        Assert.Equal("3", run.Label("UIRoot/NGUI_PlayerInfo(Clone)/Window/ArtifactList/NumTxt", 3));
        Assert.True(run.Shows("UIRoot/firstCost/icon1/Button", 3));
        Assert.False(run.Shows("UIRoot/firstCost/icon0", 3));
        Assert.True(run.Shows("HeroModel(Clone)", 4));
        Assert.Equal("3.36K", run.Label("UIRoot/" + Diamonds, 5));
        Assert.Equal("9", run.Label("UIRoot/NGUI_PlayerInfo(Clone)/Window/ArtifactList/NumTxt", 5));
        Assert.False(run.Shows("UIRoot/firstCost", 5));
    }

    [Fact]
    public void DoNotBuyCancelsTheOffer()
    {
        // DoNotBuy closes the pending offer, so the later paid answer adds nothing and icon0
        // stays.
        HostRun run = HostRun.Start(ToGate3 + HeroGuide + OpenShop
            + "click firstCost/icon0/Button\nclick firstCost/cost0/Buy\nclick firstCost/cost0/DoNotBuy\n"
            + Paid + "screen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("0", run.Label("UIRoot/" + Diamonds));
        Assert.True(run.Shows("UIRoot/firstCost/icon0"));
        Assert.False(run.Shows("UIRoot/firstCost/cost0"));
    }

    [Fact]
    public void APaidOfferIsKeptAfterARestart()
    {
        HostRun first = HostRun.Start(ToGate3 + HeroGuide
            + "click firstCost/icon0/Button\nclick firstCost/cost0/Buy\n" + Paid + "quit\n");
        // The second session reuses the first one's DataDir, and wait 3 covers startup before the
        // shop opens.
        HostRun run = HostRun.Start("wait 3\n" + OpenShop + "screen\nscreen HeroModel(Clone)\n", first.DataDir);
        Assert.DoesNotContain("Exception", first.Err + run.Err);
        Assert.True(run.Shows("UIRoot/firstCost/icon1"));
        Assert.False(run.Shows("UIRoot/firstCost/icon0"));
        Assert.Equal("360", run.Label("UIRoot/" + Diamonds));
        Assert.True(run.Shows("HeroModel(Clone)", 1));
    }

    [Fact]
    public void EscapeAsksTheSdkToExitAndOnlyItsAnswerQuits()
    {
        // Escape alone leaves the game at gate 1; only the ExitResult answer quits, so the last
        // bare screen command never echoes.
        HostRun run = HostRun.Start("wait 1\nkey Escape\nwait 1\nscreen NGUI_Main(Clone)/stageInfo/CurGateTxt\n"
            + "send firstCost ExitResult {}\nscreen\n");
        Assert.DoesNotContain("Exception", run.Err);
        Assert.Equal("1", run.Label("NGUI_Main(Clone)/stageInfo/CurGateTxt"));
        Assert.DoesNotContain("> screen\n", run.Out);
    }

    [Fact]
    public void FairyDiamondShowsAPayPopupWhoseBuyStaysUnpaid()
    {
        // wait 61 gives the fairy time to fly in; the popup's Buy and Close leave 0 diamonds, and
        // 400 arrive only with the later paid answer.
        HostRun run = HostRun.Start("wait 61\nclick NGUI_Main(Clone)/FairyFly/huiye(Clone)\nwait 3\nscreen PayPopup\n"
            + "click PayPopup/Four/Buy\nclick PayPopup/Four/Close\nscreen PayPopup\n"
            + ToGate3 + OpenShop + ShowDiamonds + Paid + ShowDiamonds);
        Assert.DoesNotContain("Exception", run.Err);
        Assert.True(run.Shows("PayPopup/Four/Buy", 0));
        Assert.False(run.Shows("PayPopup/Four", 1));
        Assert.Equal("0", run.Label(Diamonds, 2));
        Assert.Equal("400", run.Label(Diamonds, 3));
    }
}
