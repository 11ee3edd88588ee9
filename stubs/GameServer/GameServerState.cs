// Plain stand-in for the game's PHP server (phpAction.php), written for this project's host and tests.
// It is not the game's server rebuilt: it answers the acts that OfflineTime, Php_Match and Php_RankList
// send, from the form fields it was sent and its own clock, and keeps everything in memory.
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The in-memory state behind the stand-in server: last login times, the rank list and one match.
/// Every act takes the posted form fields and answers a JSON object (a dictionary); null for an
/// unknown act. Thread-safe: each act runs under one lock.
/// </summary>
public class GameServerState
{
    /// <summary>One leaderboard row or match entrant.</summary>
    private class Entry
    {
        public string Uuid;
        public string Name = string.Empty;
        public int Stage;
        public string Icon = string.Empty;
        // Order in which the current stage was reached: earlier wins a tie.
        public long Seq;
    }

    private readonly object sync = new object();
    private readonly Func<double> clock;          // seconds since the server started
    private readonly int signUpSeconds;           // sign-up is open for [0, signUpSeconds)
    private readonly int matchSeconds;            // the match ends at matchSeconds (both from server start)
    private long seq;

    private readonly Dictionary<string, double> lastLogin = new Dictionary<string, double>();
    private readonly Dictionary<string, Entry> rankList = new Dictionary<string, Entry>();
    private readonly Dictionary<string, Entry> entrants = new Dictionary<string, Entry>();
    // Frozen at the first request after the match ended, so the ranks of a finished match do not
    // move when entrants claim their reward and leave.
    private List<Entry> finalOrder;

    public GameServerState(Func<double> clock, int signUpSeconds, int matchSeconds)
    {
        this.clock = clock;
        this.signUpSeconds = Math.Max(0, signUpSeconds);
        this.matchSeconds = Math.Max(this.signUpSeconds, matchSeconds);
    }

    public int SignUpSeconds { get { return signUpSeconds; } }
    public int MatchSeconds { get { return matchSeconds; } }

    /// <summary>Answers one act; null when the act is unknown.</summary>
    public Dictionary<string, object> Handle(string act, IDictionary<string, string> form)
    {
        lock (sync)
        {
            double now = clock();
            string uuid = Field(form, "f_uuid");
            switch (act)
            {
                case "UpdateLastLoginTime": return UpdateLastLoginTime(uuid, now);
                case "GetLastLeaveDeltaTime": return GetLastLeaveDeltaTime(uuid, now);
                case "AddNewData": return AddNewData(uuid, form);
                case "GetRankList": return GetRankList(uuid, form);
                case "GetMatchInfo": return GetMatchInfo(uuid, now);
                case "GetMatchSignUpInfo": return Obj("time", SignUpLeft(now));
                case "PlayerSignUpMatch": return PlayerSignUpMatch(uuid, form, now);
                case "PlayerPassStage": return PlayerPassStage(uuid, form, now);
                case "GetMatchRankInfo": return GetMatchRankInfo(uuid, now);
                case "QuitMatch": return QuitMatch(uuid, now);
                case "GetMatchReward": return GetMatchReward(uuid, now);
                default: return null;
            }
        }
    }

    // ---- login time --------------------------------------------------------------------------

    private Dictionary<string, object> UpdateLastLoginTime(string uuid, double now)
    {
        if (uuid.Length == 0) return Obj("result", 0);
        lastLogin[uuid] = now;
        return Obj("result", 1);
    }

    private Dictionary<string, object> GetLastLeaveDeltaTime(string uuid, double now)
    {
        double last;
        int delta = 0;
        if (uuid.Length > 0 && lastLogin.TryGetValue(uuid, out last))
        {
            delta = (int)Math.Max(0, Math.Floor(now - last));
        }
        return Obj("delta", delta);
    }

    // ---- rank list ---------------------------------------------------------------------------

    private Dictionary<string, object> AddNewData(string uuid, IDictionary<string, string> form)
    {
        if (uuid.Length == 0) return Obj("result", 0);
        Entry e;
        if (!rankList.TryGetValue(uuid, out e))
        {
            e = new Entry { Uuid = uuid, Seq = ++seq };
            rankList[uuid] = e;
        }
        string name = Field(form, "f_name");
        if (name.Length > 0) e.Name = name;
        string icon = Field(form, "f_icon");
        if (icon.Length > 0) e.Icon = icon;
        int stage;
        if (TryInt(Field(form, "f_stage"), out stage) && stage != e.Stage)
        {
            e.Stage = stage;
            e.Seq = ++seq;
        }
        return Obj("result", 1);
    }

    private Dictionary<string, object> GetRankList(string uuid, IDictionary<string, string> form)
    {
        int page, size;
        if (!TryInt(Field(form, "f_page"), out page) || page < 1) page = 1;
        if (!TryInt(Field(form, "f_pagesize"), out size) || size < 1 || size > 10) size = 10;
        List<Entry> order = Sorted(rankList.Values);

        List<object> rows = new List<object>();
        for (int i = (page - 1) * size; i < order.Count && i < page * size; i++)
        {
            rows.Add(Obj("f_name", order[i].Name, "f_stage", Str(order[i].Stage), "f_icon", order[i].Icon));
        }
        int pages = Math.Max(1, (order.Count + size - 1) / size);

        int myRank = 0;
        // An unranked caller gets back the icon and stage it sent.
        string myIcon = Field(form, "f_icon");
        string myStage = Field(form, "f_stage");
        int index = IndexOf(order, uuid);
        if (index >= 0)
        {
            myRank = index + 1;
            myIcon = order[index].Icon;
            myStage = Str(order[index].Stage);
        }
        if (myStage.Length == 0) myStage = "0";
        return Obj("pages", pages,
                   "me", Obj("rank", myRank, "icon", myIcon, "f_stage", myStage),
                   "list", rows);
    }

    // ---- match -------------------------------------------------------------------------------

    private int SignUpLeft(double now)
    {
        return (int)Math.Max(0, Math.Ceiling(signUpSeconds - now));
    }

    private int MatchLeft(double now)
    {
        return (int)Math.Max(0, Math.Ceiling(matchSeconds - now));
    }

    private bool Ended(double now)
    {
        return now >= matchSeconds;
    }

    /// <summary>The entrants in rank order; frozen once the match has ended.</summary>
    private List<Entry> MatchOrder(double now)
    {
        if (!Ended(now)) return Sorted(entrants.Values);
        if (finalOrder == null) finalOrder = Sorted(entrants.Values);
        return finalOrder;
    }

    private int MatchRank(string uuid, double now)
    {
        if (!entrants.ContainsKey(uuid)) return 0;
        return IndexOf(MatchOrder(now), uuid) + 1;
    }

    /// <summary>
    /// state 1 = sign-up open (time = sign-up seconds left), 2 = signed up and the match runs (time =
    /// match seconds left), 3 = the match ended and this entrant may claim the reward, 0 = none.
    /// </summary>
    private Dictionary<string, object> GetMatchInfo(string uuid, double now)
    {
        bool entrant = uuid.Length > 0 && entrants.ContainsKey(uuid);
        int state = 0, time = 0;
        if (entrant && Ended(now)) { state = 3; }
        else if (entrant) { state = 2; time = MatchLeft(now); }
        else if (SignUpLeft(now) > 0) { state = 1; time = SignUpLeft(now); }
        return Obj("state", state, "rank", entrant ? MatchRank(uuid, now) : 0, "time", time);
    }

    private Dictionary<string, object> PlayerSignUpMatch(string uuid, IDictionary<string, string> form, double now)
    {
        if (uuid.Length == 0 || SignUpLeft(now) <= 0) return Obj("result", 0);
        Entry e;
        if (!entrants.TryGetValue(uuid, out e))
        {
            e = new Entry { Uuid = uuid, Seq = ++seq };
            entrants[uuid] = e;
        }
        string name = Field(form, "f_name");
        if (name.Length > 0) e.Name = name;
        int stage;
        if (TryInt(Field(form, "f_stage"), out stage) && stage != e.Stage)
        {
            e.Stage = stage;
            e.Seq = ++seq;
        }
        return Obj("result", 1);
    }

    private Dictionary<string, object> PlayerPassStage(string uuid, IDictionary<string, string> form, double now)
    {
        Entry e;
        int stage;
        if (Ended(now) || !entrants.TryGetValue(uuid, out e)) return Obj("result", 0);
        string name = Field(form, "f_name");
        if (name.Length > 0) e.Name = name;
        if (TryInt(Field(form, "f_stage"), out stage) && stage != e.Stage)
        {
            e.Stage = stage;
            e.Seq = ++seq;
        }
        return Obj("result", 1);
    }

    private Dictionary<string, object> GetMatchRankInfo(string uuid, double now)
    {
        List<object> rows = new List<object>();
        foreach (Entry e in MatchOrder(now))
        {
            rows.Add(Obj("f_name", e.Name, "f_stage", Str(e.Stage)));
        }
        return Obj("time", MatchLeft(now), "rank", MatchRank(uuid, now), "list", rows);
    }

    private Dictionary<string, object> QuitMatch(string uuid, double now)
    {
        if (Ended(now)) MatchOrder(now); // freeze the final ranks before anyone leaves
        return Obj("result", entrants.Remove(uuid) ? 1 : 0);
    }

    private Dictionary<string, object> GetMatchReward(string uuid, double now)
    {
        if (!Ended(now) || !entrants.ContainsKey(uuid)) return Obj("result", 0);
        MatchOrder(now);
        entrants.Remove(uuid);
        return Obj("result", 1);
    }

    // ---- helpers -----------------------------------------------------------------------------

    private static List<Entry> Sorted(IEnumerable<Entry> entries)
    {
        List<Entry> list = new List<Entry>(entries);
        list.Sort((a, b) =>
        {
            if (a.Stage != b.Stage) return b.Stage.CompareTo(a.Stage);
            if (a.Seq != b.Seq) return a.Seq.CompareTo(b.Seq);
            return string.CompareOrdinal(a.Uuid, b.Uuid);
        });
        return list;
    }

    private static int IndexOf(List<Entry> order, string uuid)
    {
        for (int i = 0; i < order.Count; i++)
        {
            if (order[i].Uuid == uuid) return i;
        }
        return -1;
    }

    private static string Field(IDictionary<string, string> form, string key)
    {
        string value;
        if (form != null && form.TryGetValue(key, out value) && value != null) return value;
        return string.Empty;
    }

    private static bool TryInt(string text, out int value)
    {
        return int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    private static string Str(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    private static Dictionary<string, object> Obj(params object[] pairs)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            d[(string)pairs[i]] = pairs[i + 1];
        }
        return d;
    }
}
