using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Leaderboard requests to the PHP server, all through PhpLoader with the player's f_uuid,
/// f_name, f_stage (the current gate) and f_icon (that gate's boss icon name).
/// When the server cannot be reached, the callbacks are not called.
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

	private const string ActPath = "phpAction.php?act=";

	/// <summary>
	/// Stores the player's name, gate and icon on the leaderboard; calls back with the reply text.
	/// </summary>
	public void AddNewData(Action<string> callBack)
	{
		Load("AddNewData", PlayerForm(), dat =>
		{
			if (dat.phpData == null)
			{
				return;
			}
			if (callBack != null)
			{
				callBack(dat.phpData.ToJson());
			}
		});
	}

	/// <summary>
	/// Asks for one page (from 1) of the leaderboard, best gate first, and calls back (page
	/// count, the player's own entry with "rank" (int, 0 when not listed), "icon" (string) and
	/// "f_stage" (string), at most pageSize rows of that page).
	/// </summary>
	public void GetRankList(int page, int pageSize, Action<int, JsonData, List<RankData>> callBack)
	{
		WWWForm form = PlayerForm();
		form.AddField("f_page", page.ToString());
		form.AddField("f_pagesize", pageSize.ToString());
		Load("GetRankList", form, dat =>
		{
			JsonData pages = dat.Get("pages");
			if (pages == null)
			{
				return;
			}
			// The player's entry is rebuilt with the types the panel casts to.
			JsonData mine = dat.Get("me");
			JsonData me = new JsonData();
			me["rank"] = PhpData.ToInt(PhpData.Field(mine, "rank"), 0);
			me["icon"] = PhpData.ToStr(PhpData.Field(mine, "icon"), string.Empty);
			me["f_stage"] = PhpData.ToStr(PhpData.Field(mine, "f_stage"), "0");

			List<RankData> list = new List<RankData>();
			JsonData rows = dat.Get("list");
			if (rows != null && rows.IsArray)
			{
				for (int i = 0; i < rows.Count && (pageSize <= 0 || i < pageSize); i++)
				{
					RankData row = new RankData();
					row.f_icon = PhpData.ToStr(PhpData.Field(rows[i], "f_icon"), string.Empty);
					row.f_name = PhpData.ToStr(PhpData.Field(rows[i], "f_name"), string.Empty);
					row.f_stage = PhpData.ToStr(PhpData.Field(rows[i], "f_stage"), "0");
					list.Add(row);
				}
			}
			callBack(PhpData.ToInt(pages, 0), me, list);
		});
	}

	private WWWForm PlayerForm()
	{
		int gate = BSingleton<PlayerStage>.Instance.CurGate;
		WWWForm form = new WWWForm();
		form.AddField("f_uuid", SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName ?? string.Empty);
		form.AddField("f_stage", gate.ToString());
		form.AddField("f_icon", GateIcon(gate));
		return form;
	}

	private string GateIcon(int gate)
	{
		try
		{
			return BSingleton<PlayerStage>.Instance.GetGateIconName(gate) ?? string.Empty;
		}
		catch (Exception e)
		{
			Log.Error("Php_RankList no icon for gate " + gate + ": " + e.Message);
			return string.Empty;
		}
	}

	private void Load(string act, WWWForm form, Action<PhpData> callBack)
	{
		Log.Debug("Php_RankList " + act);
		BSingleton<PhpLoader>.Instance.Load(ActPath + act, form, callBack);
	}
}
