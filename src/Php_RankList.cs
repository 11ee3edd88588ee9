using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Leaderboard requests to the PHP server through PhpLoader, with the player's f_uuid, f_name,
/// f_stage (the current gate) and f_icon (that gate's boss icon). A callback runs only when the
/// server answered.
/// </summary>
public class Php_RankList : BSingleton<Php_RankList>
{
	/// <summary>
	/// One row of a leaderboard page.
	/// </summary>
	public class RankData
	{
		public string f_icon;
		public string f_name;
		public string f_stage;
	}

	/// <summary>
	/// Stores the player's name, gate and icon; calls back with the reply text.
	/// </summary>
	public void AddNewData(Action<string> callBack)
	{
		Load("AddNewData", new WWWForm(), data => callBack(data.ToJson()));
	}

	/// <summary>
	/// One page (from 1) of the leaderboard, best gate first: (page count, the player's own entry
	/// with "rank", "icon" and "f_stage", the rows of that page).
	/// </summary>
	public void GetRankList(int page, int pageSize, Action<int, JsonData, List<RankData>> callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("f_page", page.ToString());
		form.AddField("f_pagesize", pageSize.ToString());
		Load("GetRankList", form, data =>
		{
			List<RankData> list = new List<RankData>();
			foreach (JsonData row in data["list"])
			{
				RankData rank = new RankData();
				rank.f_icon = (string)row["f_icon"];
				rank.f_name = (string)row["f_name"];
				rank.f_stage = (string)row["f_stage"];
				list.Add(rank);
			}
			callBack((int)data["pages"], data["me"], list);
		});
	}

	private void Load(string act, WWWForm form, Action<JsonData> callBack)
	{
		int gate = BSingleton<PlayerStage>.Instance.CurGate;
		form.AddField("f_uuid", SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName);
		form.AddField("f_stage", gate.ToString());
		form.AddField("f_icon", BSingleton<PlayerStage>.Instance.GetGateIconName(gate));
		Log.Debug("Php_RankList " + act);
		BSingleton<PhpLoader>.Instance.Load("phpAction.php?act=" + act, form, (PhpData dat) =>
		{
			if (dat.phpData != null)
			{
				callBack(dat.phpData);
			}
		});
	}
}
