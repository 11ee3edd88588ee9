/*
 * Tests the game's server calls. Most tests start GameServer in-process and pass its BaseUrl to
 * HostRun; one instead serves a bare HttpListener that only answers requests without a query
 * string. Server records are seeded directly through State.Handle with fields built by Form, and
 * save files are read or edited between runs with ReadSave and EditSave. Time-dependent checks
 * (match end, offline gold) sleep in real time between two HostRuns on the same data folder. The
 * offline-gold test sits in its own class so that xUnit, which runs test classes in parallel by
 * default, can overlap its minute-long waits with these.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The jobs that talk to the game server stand-in, started in-process on a free port.
/// The server measures time away by its own real clock, so the offline gold and the match end
/// are reached by real waiting between two host runs (ServerTestsOfflineGold runs beside these).
/// </summary>
public class ServerTests
{
    const string Main = "UIRoot/NGUI_Main(Clone)/";
    const string Btns = "NGUI_Main(Clone)/functionBtns/";
    /// <summary>
    /// The shared opening waits for the name prompt, types Alice and confirms, and later script
    /// text builds on that state.
    /// </summary>
    const string NameFirst = "wait 2\ntype NGUI_InputName(Clone)/Input Alice\nclick NGUI_InputName(Clone)/Btn_Sure\n";

    /// <summary>
    /// The fields passed to a server act, with the stage as decimal text: Form("p3", "Player3", 4)
    /// gives f_stage "4".
    /// </summary>
    static Dictionary<string, string> Form(string uuid, string name, int stage)
    {
        return new Dictionary<string, string> { { "f_uuid", uuid }, { "f_name", name }, { "f_stage", stage.ToString() } };
    }

    [Fact]
    public void OnlineStartTakesTheLeaveDeltaAndSendsTheLoginTime()
    {
        // Each test stops its server in finally, so an assertion failure still releases it.
        GameServer server = GameServer.Start(0);
        try
        {
            HostRun run = HostRun.Start("wait 6\nscreen\nquit\n", null, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            // This line in the error output shows the leave-delta request was made, and the check
            // above shows no exception was logged.
            Assert.Contains("GetLastLeaveDeltaTime: ", run.Err);
            // The loading panel being gone and MatchBtn being shown mean start-up finished against
            // the server.
            Assert.False(run.Shows("UIRoot/Loading"));
            Assert.True(run.Shows(Main + "functionBtns/MatchBtn"));
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>A server that answers the connectivity check but fails every act.</summary>
    [Fact]
    public void StartGoesOnWhenTheLeaveDeltaRequestFails()
    {
        // A bare listener on a free port replaces GameServer so that requests can be made to fail.
        HttpListener server = new HttpListener();
        string url = "http://127.0.0.1:" + HostRun.FreePort() + "/";
        server.Prefixes.Add(url);
        server.Start();
        // Serves requests on a background task while the listener listens. A request with no query
        // string gets 200 and any request with one gets 500, e.g. "/" succeeds while "/?x=1"
        // fails.
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext c = server.GetContext();
                c.Response.StatusCode = c.Request.Url.Query.Length == 0 ? 200 : 500;
                c.Response.Close();
            }
        });
        try
        {
            HostRun run = HostRun.Start("wait 8\nscreen\n", null, url);
            // The game must log the failure and still reach gate 1 with the loading panel gone.
            Assert.Contains("GetLastLeaveDeltaTime failed", run.Err);
            Assert.False(run.Shows("UIRoot/Loading"));
            Assert.Equal("1", run.Label(Main + "stageInfo/CurGateTxt"));
            // The network listeners run: the login time is sent on the next check.
            Assert.Contains("UpdateLastLoginTime failed", run.Err);
        }
        finally
        {
            // Close releases the port once the test is done.
            server.Close();
        }
    }

    [Fact]
    public void TheTypedNameIsStoredAndNotAskedAgain()
    {
        GameServer server = GameServer.Start(0);
        try
        {
            HostRun run = HostRun.Start(NameFirst + "wait 1\nscreen\nquit\n", null, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            Assert.False(run.Shows("UIRoot/NGUI_InputName(Clone)"));
            // The name is checked in the t_PlayerInfo save as an f_name element.
            Assert.Contains("<f_name>Alice</f_name>", HostRun.ReadSave(run.DataDir, "t_PlayerInfo"));
            // The second run uses the same folder and server. RankBtn shows the main screen is up,
            // and the prompt must not reappear.
            HostRun again = HostRun.Start("wait 2\nscreen\n", run.DataDir, server.BaseUrl);
            Assert.True(again.Shows(Main + "functionBtns/RankBtn"));
            Assert.False(again.Shows("UIRoot/NGUI_InputName(Clone)"));
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>The leaderboard, with the typed name in it (AddNewData sent it).</summary>
    [Fact]
    public void LeaderboardShowsMyRankAndPagesOfTenFromTheServer()
    {
        GameServer server = GameServer.Start(0);
        try
        {
            // Seeds players p1 to p14 at stages 2 to 15, so Player14 leads and Alice, at stage 1,
            // ranks 15th of 15.
            for (int i = 1; i <= 14; i++)
            {
                server.State.Handle("AddNewData", Form("p" + i, "Player" + i, i + 1));
            }
            const string Rank = "UIRoot/NGUI_Rank(Clone)/";
            // Screens: 0 first page, 1 after NextPage, 2 after LastPage, 3 after QuitBtn.
            HostRun run = HostRun.Start(NameFirst + "click " + Btns + "RankBtn\nwait 1\nscreen\nclick NGUI_Rank(Clone)/NextPage\nwait 1\nscreen\n"
                + "click NGUI_Rank(Clone)/LastPage\nwait 1\nscreen\nclick NGUI_Rank(Clone)/QuitBtn\nwait 1\nscreen\n", null, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            // Page one holds ranks 1 to 10, from Player14 at stage 15 down to Player5 at stage 6
            // in Item9.
            Assert.Equal("Player14", run.Label(Rank + "Grid/Item0/Name", 0));
            Assert.Equal("15", run.Label(Rank + "Grid/Item0/LevelNum", 0));
            Assert.Equal("Player5", run.Label(Rank + "Grid/Item9/Name", 0));
            Assert.Equal("10", run.Label(Rank + "Grid/Item9/Rank", 0));
            Assert.Equal("15", run.Label(Rank + "MyRank/RankNum", 0));
            Assert.Equal("1", run.Label(Rank + "MyRank/LevelNum", 0));
            // Page two holds ranks 11 to 15: Player4 to Player1, then Alice, with no sixth row.
            Assert.Equal("11", run.Label(Rank + "Grid/Item0/Rank", 1));
            Assert.Equal("Player1", run.Label(Rank + "Grid/Item3/Name", 1));
            Assert.Equal("15", run.Label(Rank + "Grid/Item4/Rank", 1));
            Assert.Equal("Alice", run.Label(Rank + "Grid/Item4/Name", 1));
            Assert.False(run.Shows(Rank + "Grid/Item5", 1));
            // LastPage returns to the first page, filled to Item9.
            Assert.Equal("Player14", run.Label(Rank + "Grid/Item0/Name", 2));
            Assert.True(run.Shows(Rank + "Grid/Item9", 2));
            Assert.False(run.Shows("UIRoot/NGUI_Rank(Clone)", 3));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void MatchSignUpThroughPrestigePassStageAndTheReward()
    {
        // Sign-up is open for 20 s from the server's start and the match ends then too.
        GameServer server = GameServer.Start(0, 20, 20);
        // Measures the time since the server started, so the test can sleep until just past the
        // match end.
        Stopwatch clock = Stopwatch.StartNew();
        try
        {
            // A rival signed up at stage 6 gives the rank list an entry above Alice.
            server.State.Handle("PlayerSignUpMatch", Form("rival", "Rival", 6));
            HostRun first = HostRun.Start(NameFirst + "quit\n", null, server.BaseUrl);
            // The cheapest honest route to the sign-up's level 600: a save of a player at level 600
            // who never prestiged, made from the first run's save.
            HostRun.EditSave(first.DataDir, "t_PlayerInfo", "f_level", "600");
            // Confirms EditSave changed the save before the next run loads it.
            Assert.Contains("<f_level>600</f_level>", HostRun.ReadSave(first.DataDir, "t_PlayerInfo"));

            // Screen 0 is the sign-up panel. StartBtn leads to the prestige confirmation, and
            // after SureBtn, screen 1 must no longer show the sign-up panel.
            StringBuilder script = new StringBuilder("wait 2\nclick " + Btns + "MatchBtn\nwait 1\nscreen\n"
                + "click NGUI_MatchSignUp(Clone)/Reward/StartBtn\nclick NGUI_PlayerResetting(Clone)/SureBtn\nwait 1\nscreen\n");
            // Twenty rounds of 10 taps and a 1 s wait, made at the level the prestige reset to.
            for (int i = 0; i < 20; i++) script.Append("repeat 10 click BackGroundClick\nwait 1\n");
            script.Append("click " + Btns + "MatchBtn\nwait 1\nscreen\nquit\n");
            HostRun run = HostRun.Start(script.ToString(), first.DataDir, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            const string SignUp = "UIRoot/NGUI_MatchSignUp(Clone)/";
            Assert.True(run.Shows(Main + "functionBtns/MatchBtn", 0));
            Assert.EndsWith("until sign-up closes", run.Label(SignUp + "TimeTxt", 0));
            Assert.Equal("500 Diamonds", run.Label(SignUp + "Reward/Grid/Row0/Diamond/Label", 0));
            Assert.Equal("300 Diamonds", run.Label(SignUp + "Reward/Grid/Row2/Diamond/Label", 0));
            Assert.False(run.Shows(SignUp.TrimEnd('/'), 1));
            // Signed up: MatchBtn now opens the rank panel; the boss kill of gate 1 sent stage 2.
            const string Rank = "UIRoot/NGUI_MatchRank(Clone)/";
            Assert.Equal("2", run.Label(Main + "stageInfo/CurGateTxt", 2));
            string ranks = run.Screen(2);
            // Both names are searched in the screen text, and the rival's row must come first
            // because stage 6 ranks above Alice's stage 2.
            int rival = ranks.IndexOf(Rank + "ScrollView/Grid/Item/NameTxt \"Rival\"");
            Assert.True(rival >= 0 && rival < ranks.IndexOf("NameTxt \"Alice\"", rival));
            Assert.Contains(Rank + "ScrollView/Grid/Item/Label \"Stage2\"", ranks);
            Assert.EndsWith("until match ends", run.Label(Rank + "TimeTxt", 2));
            // The prestige reset the saved level from 600 to 1.
            Assert.Contains("<f_level>1</f_level>", HostRun.ReadSave(first.DataDir, "t_PlayerInfo"));

            // Sleeps until 20.5 s after the server started, just past the 20 s match end. At 14000
            // ms elapsed it sleeps 6500 ms, and past 20500 ms it does not sleep.
            int wait = 20500 - (int)clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep(wait);
            // In the third run, screen 0 offers MatchRewardBtn in place of MatchBtn, and taking
            // the reward opens the weapon panel at screen 1.
            HostRun last = HostRun.Start("wait 3\nscreen\nclick " + Btns + "MatchRewardBtn\nwait 1\nscreen\nquit\n", first.DataDir, server.BaseUrl);
            Assert.DoesNotContain("Exception", last.Err);
            Assert.True(last.Shows(Main + "functionBtns/MatchRewardBtn", 0));
            Assert.False(last.Shows(Main + "functionBtns/MatchBtn", 0));
            Assert.False(last.Shows(Main + "functionBtns/MatchRewardBtn", 1));
            Assert.Equal("Weapon Upgrades", last.Label("UIRoot/NGUI_Weapon(Clone)/Top_Text/Weapon_Level_Increase", 1));
            // Rank 2 of 2: the second prize row, 400 diamonds and 8 weapon levels.
            Assert.Contains("<f_diamond>400</f_diamond>", HostRun.ReadSave(first.DataDir, "t_PlayerInfo"));
            // Sums every <Level> value in the weapon save. Splitting on the tag leaves each later
            // piece starting with a number up to the next '<', so levels 3 and 5 give 8.
            string[] weapons = HostRun.ReadSave(first.DataDir, "t_WeaponData").Split("<Level>");
            int levels = 0;
            for (int i = 1; i < weapons.Length; i++) levels += int.Parse(weapons[i].Substring(0, weapons[i].IndexOf('<')));
            Assert.Equal(8, levels);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void QuitWithSureLeavesTheMatch()
    {
        GameServer server = GameServer.Start(0);
        try
        {
            // A new data folder whose uuid.txt holds "quitter", the uuid signed up just below, so
            // the run starts as a player already in the match.
            string dir = HostRun.NewDataDir();
            File.WriteAllText(Path.Combine(dir, "uuid.txt"), "quitter");
            server.State.Handle("PlayerSignUpMatch", Form("quitter", "Bob", 1));
            HostRun run = HostRun.Start("wait 2\nclick " + Btns + "MatchBtn\nwait 1\nclick NGUI_MatchRank(Clone)/QuitBtn\nscreen NGUI_MatchRank(Clone)/MakeSure\n"
                + "click NGUI_MatchRank(Clone)/MakeSure/Sure\nwait 1\nscreen\nclick " + Btns + "MatchBtn\nwait 1\nscreen\n", dir, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            // Screen 0 is the confirm box. Screen 1, after Sure, shows the rank panel closed and
            // MatchBtn hidden, and screen 2 shows that clicking the hidden MatchBtn opens neither
            // panel.
            Assert.True(run.Shows("NGUI_MatchRank(Clone)/MakeSure/Sure", 0));
            Assert.False(run.Shows("UIRoot/NGUI_MatchRank(Clone)", 1));
            Assert.False(run.Shows(Main + "functionBtns/MatchBtn", 1));
            Assert.False(run.Shows("UIRoot/NGUI_MatchRank(Clone)", 2));
            Assert.False(run.Shows("UIRoot/NGUI_MatchSignUp(Clone)", 2));
            // The server was told: on the next start MatchBtn offers the sign-up again, and to a
            // player who prestiged before, below level 600, StartBtn offers the prestige.
            HostRun.EditSave(dir, "t_StatisticsData", "PrestigeCount", "1");
            // Screen 0 must show the sign-up panel rather than the rank panel, and screen 1 the
            // prestige confirmation opened by StartBtn.
            HostRun next = HostRun.Start("wait 2\nclick " + Btns + "MatchBtn\nwait 1\nscreen\n"
                + "click NGUI_MatchSignUp(Clone)/Reward/StartBtn\nscreen\n", dir, server.BaseUrl);
            Assert.False(next.Shows("UIRoot/NGUI_MatchRank(Clone)"));
            Assert.True(next.Shows("UIRoot/NGUI_MatchSignUp(Clone)"));
            Assert.True(next.Shows("UIRoot/NGUI_PlayerResetting(Clone)", 1));
        }
        finally
        {
            server.Stop();
        }
    }
}

/// <summary>Offline gold: its minutes away (paused, then quit) run beside the other server tests.</summary>
public class ServerTestsOfflineGold
{
    const string Main = "UIRoot/NGUI_Main(Clone)/";

    [Fact]
    public void OfflineGoldAfterAMinuteAwayDropsAsCoinsIntoTheGold()
    {
        // The test takes one minute paused inside the first run and one minute between runs, and
        // collects the offline gold after each.
        GameServer server = GameServer.Start(0);
        try
        {
            // Gate 1 by taps, the guide's 1000 gold on 30 tap-damage levels, on to gate 3, a hero.
            const string Taps = "repeat 5 click BackGroundClick\nwait 1\n";
            StringBuilder script = new StringBuilder("wait 2\n");
            for (int i = 0; i < 10; i++) script.Append(Taps);
            // After ten rounds, wait 5 lets the guide's gold arrive before it is spent on 30
            // tap-damage levels; 20 more rounds and the first hero follow.
            script.Append("wait 5\nclick NGUI_PlayerInfo(Clone)/Tab/PlayerBtn\nrepeat 30 click NGUI_PlayerInfo(Clone)/Window/PlayerList/Scroll View/Grid/Item0/Button\n");
            for (int i = 0; i < 20; i++) script.Append(Taps);
            script.Append("click NGUI_PlayerInfo(Clone)/Tab/HeroBtn\nclick NGUI_PlayerInfo(Clone)/Window/HeroList/Scroll View/Grid/Item0/Button\nwait 1\nscreen\n");
            // A minute paused: on resume the button offers the gold for that time.
            script.Append("pause\nsleep 61\nresume\nwait 3\nscreen\nclick NGUI_Main(Clone)/functionBtns/OfflineBtn\nwait 5\nscreen\nquit\n");
            HostRun first = HostRun.Start(script.ToString(), null, server.BaseUrl);
            Assert.NotEqual("0", first.Label(Main + "playerInfo/HeroDps_Value"));
            Assert.False(first.Shows(Main + "functionBtns/OfflineBtn"));
            Assert.True(first.Shows(Main + "functionBtns/OfflineBtn", 1));
            Assert.False(first.Shows(Main + "functionBtns/OfflineBtn", 2));
            // The gold label must change between screens 1 and 2 as the offline gold is added.
            Assert.NotEqual(first.Label(Main + "playerInfo/PlayerGold/Value", 1), first.Label(Main + "playerInfo/PlayerGold/Value", 2));

            // Sixty-one real seconds pass between the runs, matching the paused case above.
            Thread.Sleep(61000);
            HostRun run = HostRun.Start("wait 3\nscreen\nclick NGUI_Main(Clone)/functionBtns/OfflineBtn\nwait 5\nscreen\nquit\n", first.DataDir, server.BaseUrl);
            Assert.DoesNotContain("Exception", run.Err);
            Assert.True(run.Shows(Main + "functionBtns/OfflineBtn", 0));
            Assert.False(run.Shows(Main + "functionBtns/OfflineBtn", 1));
            // The flying-coins label must exist at screen 1, after OfflineBtn was clicked.
            Assert.NotNull(run.Label(Main + "Coins/CoinsFlyString(Clone)", 1));
            // The gold must differ between screens 0 and 1 once the offline gold has dropped in.
            Assert.NotEqual(run.Label(Main + "playerInfo/PlayerGold/Value", 0), run.Label(Main + "playerInfo/PlayerGold/Value", 1));
        }
        finally
        {
            server.Stop();
        }
    }
}
