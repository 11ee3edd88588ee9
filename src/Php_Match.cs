using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Match (tournament) requests to the PHP server, all through PhpLoader with the player's
/// f_uuid and f_name (and f_stage = the current gate where the stage counts).
/// When the server cannot be reached, the info callbacks are not called and the yes/no callbacks
/// (sign-up, reward) get 0, which their callers treat as "no".
/// </summary>
public class Php_Match : BSingleton<Php_Match>
{
	/// <summary>
	/// One row of the match ranking, in rank order.
	/// </summary>
	public class MatchRankData
	{
		public string f_name;
		public string f_stage;
	}

	private const string ActPath = "phpAction.php?act=";

	/// <summary>
	/// Calls back (state, rank, seconds): state 0 no match, 1 sign-up open (seconds until sign-up
	/// closes), 2 signed up and the match runs (seconds until it ends and the reward can be taken),
	/// 3 the reward can be taken; rank is the player's place among the entrants, 0 if none.
	/// </summary>
	public void GetMatchInfo(Action<int, int, float> callBack)
	{
		Load("GetMatchInfo", false, dat =>
		{
			JsonData state = dat.Get("state");
			if (state == null)
			{
				return;
			}
			callBack(PhpData.ToInt(state, 0), PhpData.ToInt(dat.Get("rank"), 0), PhpData.ToFloat(dat.Get("time"), 0f));
		});
	}

	/// <summary>
	/// Calls back with the seconds left to sign up (0 when closed).
	/// </summary>
	public void GetMatchSignUpInfo(Action<float> callBack)
	{
		Load("GetMatchSignUpInfo", false, dat =>
		{
			JsonData time = dat.Get("time");
			if (time == null)
			{
				return;
			}
			callBack(PhpData.ToFloat(time, 0f));
		});
	}

	/// <summary>
	/// Signs the player up with the current gate; calls back 1 when signed up, else 0.
	/// </summary>
	public void PlayerSignUpMatch(Action<int> callBack)
	{
		Load("PlayerSignUpMatch", true, dat =>
		{
			callBack(PhpData.ToInt(dat.Get("result"), 0));
		});
	}

	/// <summary>
	/// Calls back 1 once when the match has ended for this entrant (the reward may be taken; the
	/// player then leaves the match), else 0.
	/// </summary>
	public void GetMatchReward(Action<int> callBack)
	{
		Load("GetMatchReward", false, dat =>
		{
			callBack(PhpData.ToInt(dat.Get("result"), 0));
		});
	}

	/// <summary>
	/// Calls back (entrants in rank order, match seconds left, the player's rank or 0).
	/// </summary>
	public void GetMatchRankInfo(Action<List<MatchRankData>, int, int> callBack)
	{
		Load("GetMatchRankInfo", false, dat =>
		{
			JsonData time = dat.Get("time");
			if (time == null)
			{
				return;
			}
			List<MatchRankData> list = new List<MatchRankData>();
			JsonData rows = dat.Get("list");
			if (rows != null && rows.IsArray)
			{
				for (int i = 0; i < rows.Count; i++)
				{
					MatchRankData row = new MatchRankData();
					row.f_name = PhpData.ToStr(PhpData.Field(rows[i], "f_name"), string.Empty);
					row.f_stage = PhpData.ToStr(PhpData.Field(rows[i], "f_stage"), "0");
					list.Add(row);
				}
			}
			callBack(list, PhpData.ToInt(time, 0), PhpData.ToInt(dat.Get("rank"), 0));
		});
	}

	/// <summary>
	/// Reports the current gate (a boss stage was cleared while signed up).
	/// </summary>
	public void PlayerPassStage()
	{
		Load("PlayerPassStage", true, null);
	}

	/// <summary>
	/// Leaves the match.
	/// </summary>
	public void QuitMatch()
	{
		Load("QuitMatch", false, null);
	}

	private void Load(string act, bool withStage, Action<PhpData> callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("f_uuid", SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName ?? string.Empty);
		if (withStage)
		{
			form.AddField("f_stage", BSingleton<PlayerStage>.Instance.CurGate.ToString());
		}
		Log.Debug("Php_Match " + act);
		BSingleton<PhpLoader>.Instance.Load(ActPath + act, form, callBack);
	}
}
