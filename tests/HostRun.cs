using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs the host example in its own process (the game keeps its state in static singletons, so
/// every run is a fresh game) with a script of commands and a data folder of its own.
/// </summary>
public class HostRun
{
    public string Out;
    public string Err;
    public string DataDir;

    public static HostRun Start(string script, string dataDir = null, string serverUrl = null)
    {
        HostRun run = new HostRun();
        run.DataDir = dataDir ?? NewDataDir();
        string dir = AppContext.BaseDirectory;
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(dir, "Host.dll"));
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.Environment["GAME_DATA_PATH"] = run.DataDir;
        info.Environment["GAME_SERVER_URL"] = serverUrl ?? "http://127.0.0.1:" + FreePort() + "/";
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(script.Replace("\r", ""));
            p.StandardInput.Close();
            var err = p.StandardError.ReadToEndAsync();
            run.Out = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            run.Err = err.Result;
        }
        return run;
    }

    public static string NewDataDir()
    {
        string d = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// <summary>A port nothing listens on, so a run without a server fails its requests fast.</summary>
    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The exceptions the engine logged to stderr, one entry each.</summary>
    public string[] Exceptions()
    {
        return Err.Split("\nException: ")[1..];
    }

    /// <summary>The lines of the screen print that follows the n-th "> screen" command (0-based).</summary>
    public string Screen(int n = 0)
    {
        string[] blocks = Out.Split("> screen");
        string block = blocks[n + 1];
        int next = block.IndexOf("\n> ");
        return next < 0 ? block : block.Substring(0, next);
    }

    /// <summary>The text of the label at PATH in the n-th screen print, or null when not shown.</summary>
    public string Label(string path, int n = 0)
    {
        foreach (string line in Screen(n).Split('\n'))
        {
            if (line.StartsWith(path + " \""))
            {
                string rest = line.Substring(path.Length + 2);
                return rest.Substring(0, rest.LastIndexOf('"'));
            }
        }
        return null;
    }

    public bool Shows(string path, int n = 0)
    {
        foreach (string line in Screen(n).Split('\n'))
        {
            if (line == path || line.StartsWith(path + " ")) return true;
        }
        return false;
    }

    /// <summary>A save file's text (LocalBase: name and content encrypted with Main's key).</summary>
    public static string ReadSave(string dataDir, string table)
    {
        return ObscuredPrefs.DecryptKey(File.ReadAllText(SaveFile(dataDir, table)));
    }

    /// <summary>Replaces fields of a save file (name, value pairs) and returns the data folder.</summary>
    public static string EditSave(string dataDir, string table, params string[] fields)
    {
        string xml = ReadSave(dataDir, table);
        for (int i = 0; i < fields.Length; i += 2)
            xml = Regex.Replace(xml, "<" + fields[i] + ">[^<]*<", "<" + fields[i] + ">" + fields[i + 1] + "<");
        File.WriteAllText(SaveFile(dataDir, table), ObscuredPrefs.EncryptKey(xml));
        return dataDir;
    }

    static string SaveFile(string dataDir, string table)
    {
        ObscuredPrefs.SetNewCryptoKey(new Main().EncryptionKey);
        return Path.Combine(dataDir, ObscuredPrefs.EncryptKey(table) + ".txt");
    }
}
