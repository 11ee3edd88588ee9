// Plain stand-in for the game's PHP server (phpAction.php), written for this project's host and tests.
// It is not the game's server rebuilt. This is the console entry: it starts the server and waits.
using System;
using System.Threading;

/// <summary>
/// Entry point: `GameServer [port | --port N]`; the port defaults to env GAME_SERVER_PORT, else 8787.
/// Match timing: env GAME_MATCH_SIGNUP_SECONDS (3600) and GAME_MATCH_SECONDS (7200), from start.
/// Runs until Ctrl+C or the process is ended.
/// </summary>
public static class GameServerMain
{
    public static int Main(string[] args)
    {
        GameServer server;
        try
        {
            server = GameServer.Start(GameServer.PortSetting(args));
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("GameServer: cannot listen: " + e.Message);
            return 1;
        }
        server.Verbose = true;
        Console.WriteLine("GameServer (stand-in) listening on " + server.BaseUrl
            + " sign-up " + server.State.SignUpSeconds + " s, match ends at " + server.State.MatchSeconds + " s");

        ManualResetEvent quit = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => quit.Set();
        quit.WaitOne();
        server.Stop();
        return 0;
    }
}
