// Plain stand-in for the game's PHP server (phpAction.php), written for this project's host and tests.
// It is not the game's server rebuilt: a minimal HTTP listener on 127.0.0.1 that routes on the "act"
// query parameter and answers JSON from GameServerState.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

/// <summary>
/// The stand-in server. Start it with <see cref="Start(int)"/> (port 0 picks a free port), read
/// <see cref="Port"/> / <see cref="BaseUrl"/>, and call <see cref="Stop"/> when done.
/// GET or POST of the base URL without "act" answers 200 "ok" (the client's connectivity check).
/// Any path with ?act=NAME (the client uses "phpAction.php?act=NAME") runs that act on the form
/// fields posted (urlencoded or multipart) and on the query string.
/// </summary>
public class GameServer
{
    public const int DefaultPort = 8787;
    public const int DefaultSignUpSeconds = 3600;
    public const int DefaultMatchSeconds = 7200;

    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private readonly HttpListener listener;
    private readonly Thread thread;
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private volatile bool running;

    /// <summary>The port the server listens on.</summary>
    public int Port { get; private set; }

    /// <summary>"http://127.0.0.1:PORT/", the value for GAME_SERVER_URL.</summary>
    public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>The in-memory state (login times, rank list, match).</summary>
    public GameServerState State { get; private set; }

    /// <summary>When true, every request is written to the console.</summary>
    public bool Verbose { get; set; }

    /// <summary>Starts on the port (0 = a free one), with the match timing from
    /// GAME_MATCH_SIGNUP_SECONDS / GAME_MATCH_SECONDS (defaults 3600 / 7200).</summary>
    public static GameServer Start(int port)
    {
        return Start(port,
            EnvInt("GAME_MATCH_SIGNUP_SECONDS", DefaultSignUpSeconds),
            EnvInt("GAME_MATCH_SECONDS", DefaultMatchSeconds));
    }

    /// <summary>Starts on the port (0 = a free one); sign-up stays open for signUpSeconds and the
    /// match ends matchSeconds after this call.</summary>
    public static GameServer Start(int port, int signUpSeconds, int matchSeconds)
    {
        return new GameServer(port, signUpSeconds, matchSeconds);
    }

    private GameServer(int port, int signUpSeconds, int matchSeconds)
    {
        State = new GameServerState(() => clock.Elapsed.TotalSeconds, signUpSeconds, matchSeconds);
        Port = port > 0 ? port : FreePort();
        listener = new HttpListener();
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        running = true;
        thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
        thread.Start();
    }

    /// <summary>Stops listening; safe to call twice.</summary>
    public void Stop()
    {
        if (!running) return;
        running = false;
        try { listener.Stop(); } catch (Exception) { }
        try { listener.Close(); } catch (Exception) { }
        if (Thread.CurrentThread != thread) thread.Join(2000);
    }

    /// <summary>The port from the first argument, else GAME_SERVER_PORT, else 8787.</summary>
    public static int PortSetting(string[] args)
    {
        int port;
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a == "--port" && i + 1 < args.Length) a = args[i + 1];
                if (int.TryParse(a, out port) && port >= 0 && port < 65536) return port;
            }
        }
        return EnvInt("GAME_SERVER_PORT", DefaultPort);
    }

    private static int EnvInt(string name, int fallback)
    {
        int value;
        string text = Environment.GetEnvironmentVariable(name);
        if (!string.IsNullOrEmpty(text) && int.TryParse(text.Trim(), out value) && value >= 0) return value;
        return fallback;
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private void Loop()
    {
        while (running)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                if (!running) return;
                continue;
            }
            try
            {
                Serve(context);
            }
            catch (Exception e)
            {
                if (Verbose) Console.Error.WriteLine("GameServer: " + e.Message);
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }
    }

    private void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        Dictionary<string, string> form = new Dictionary<string, string>();
        ParseUrlEncoded(request.Url.Query.TrimStart('?'), form);
        string act;
        form.TryGetValue("act", out act);
        form.Remove("act");
        if (request.HasEntityBody)
        {
            ReadBody(request, form);
        }

        int status = 200;
        string contentType = "application/json; charset=utf-8";
        string body;
        if (string.IsNullOrEmpty(act))
        {
            contentType = "text/plain; charset=utf-8";
            body = "ok";
        }
        else
        {
            Dictionary<string, object> answer = State.Handle(act, form);
            if (answer == null)
            {
                status = 404;
                answer = new Dictionary<string, object> { { "error", "unknown act " + act } };
            }
            body = JsonSerializer.Serialize(answer, JsonOptions);
        }
        if (Verbose)
        {
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + FormText(form) + " -> " + status + " " + body);
        }

        byte[] bytes = Encoding.UTF8.GetBytes(body);
        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.OutputStream.Close();
    }

    private static void ReadBody(HttpListenerRequest request, Dictionary<string, string> form)
    {
        byte[] data;
        using (MemoryStream ms = new MemoryStream())
        {
            request.InputStream.CopyTo(ms);
            data = ms.ToArray();
        }
        string type = request.ContentType ?? string.Empty;
        if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
        {
            ParseMultipart(data, type, form);
        }
        else
        {
            ParseUrlEncoded(Encoding.UTF8.GetString(data), form);
        }
    }

    private static void ParseUrlEncoded(string text, Dictionary<string, string> form)
    {
        if (string.IsNullOrEmpty(text)) return;
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            form[Unescape(key)] = Unescape(value);
        }
    }

    private static string Unescape(string text)
    {
        try
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
        catch (Exception)
        {
            return text;
        }
    }

    /// <summary>Text fields of a multipart/form-data body (files are not expected).</summary>
    private static void ParseMultipart(byte[] data, string contentType, Dictionary<string, string> form)
    {
        string boundary = null;
        foreach (string part in contentType.Split(';'))
        {
            string p = part.Trim();
            if (p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
            {
                boundary = p.Substring("boundary=".Length).Trim('"');
            }
        }
        if (string.IsNullOrEmpty(boundary)) return;
        string text = Encoding.UTF8.GetString(data);
        foreach (string section in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
        {
            int headerEnd = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd < 0) continue;
            string headers = section.Substring(0, headerEnd);
            string value = section.Substring(headerEnd + 4);
            if (value.EndsWith("\r\n", StringComparison.Ordinal)) value = value.Substring(0, value.Length - 2);
            int nameAt = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
            if (nameAt < 0) continue;
            nameAt += "name=\"".Length;
            int nameEnd = headers.IndexOf('"', nameAt);
            if (nameEnd < 0) continue;
            form[headers.Substring(nameAt, nameEnd - nameAt)] = value;
        }
    }

    private static string FormText(Dictionary<string, string> form)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in form)
        {
            if (sb.Length > 0) sb.Append('&');
            sb.Append(kv.Key).Append('=').Append(kv.Value);
        }
        return sb.ToString();
    }
}
