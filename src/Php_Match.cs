using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Match (tournament) requests to the PHP server through PhpLoader, with the player's f_uuid,
/// f_name and f_stage (the current gate). A callback runs only when the server answered.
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

	/// <summary>
	/// (state, rank, seconds): state 0 no match, 1 sign-up open (seconds until it closes), 2 signed
	/// up (seconds until the match ends), 3 the reward can be taken; rank 0 when not entered.
	/// </summary>
	public void GetMatchInfo(Action<int, int, float> callBack)
	{
		Load("GetMatchInfo", data => callBack((int)data["state"], (int)data["rank"], (int)data["time"]));
	}

	public void GetMatchSignUpInfo(Action<float> callBack)
	{
		Load("GetMatchSignUpInfo", data => callBack((int)data["time"]));
	}

	/// <summary>
	/// 1 when signed up.
	/// </summary>
	public void PlayerSignUpMatch(Action<int> callBack)
	{
		Load("PlayerSignUpMatch", data => callBack((int)data["result"]));
	}

	/// <summary>
	/// 1 once the match has ended for this entrant, who then leaves it.
	/// </summary>
	public void GetMatchReward(Action<int> callBack)
	{
		Load("GetMatchReward", data => callBack((int)data["result"]));
	}

	/// <summary>
	/// (entrants in rank order, match seconds left, the player's rank or 0).
	/// </summary>
	public void GetMatchRankInfo(Action<List<MatchRankData>, int, int> callBack)
	{
		Load("GetMatchRankInfo", data =>
		{
			List<MatchRankData> list = new List<MatchRankData>();
			foreach (JsonData row in data["list"])
			{
				MatchRankData rank = new MatchRankData();
				rank.f_name = (string)row["f_name"];
				rank.f_stage = (string)row["f_stage"];
				list.Add(rank);
			}
			callBack(list, (int)data["time"], (int)data["rank"]);
		});
	}

	public void PlayerPassStage()
	{
		Load("PlayerPassStage", data => { });
	}

	public void QuitMatch()
	{
		Load("QuitMatch", data => { });
	}

	private void Load(string act, Action<JsonData> callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("f_uuid", SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName);
		form.AddField("f_stage", BSingleton<PlayerStage>.Instance.CurGate.ToString());
		Log.Debug("Php_Match " + act);
		BSingleton<PhpLoader>.Instance.Load("phpAction.php?act=" + act, form, (PhpData dat) =>
		{
			if (dat.phpData != null)
			{
				callBack(dat.phpData);
			}
		});
	}
}
