/*
 * Fills the full prize list. Each child of the scroll grid is paired by index with the
 * same-position entry of MatchRewardConfigMgr.ItemTable.Values, and shows its diamonds, rank span,
 * weapon points and match points. The quit button removes the panel and turns the fairy state back
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUI_MatchReward : NGUI_Base
{
	private UIGrid Grid;

	private void Start()
	{
		this.Grid = base.transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
		this.InitGrid();
		base.transform.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Prizes);
		base.transform.FindChild("DescTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Reward_Desc);
		UIEventListener.Get(base.transform.FindChild("Quit_Btn").gameObject).onClick = delegate(GameObject o)
		{
			BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchReward");
			BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
		};
	}

	private void Update()
	{
	}

	private void InitGrid()
	{
		// The row count comes from the grid, not the table, so the table needs at least as many
		// entries as the grid has children.
		List<Transform> childList = this.Grid.GetChildList();
		int count = childList.Count;
		for (int i = 0; i < count; i++)
		{
			Transform row = childList[i];
			MatchRewardConfig config = BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values[i];
			row.FindChild("ContentItem/Diamond/Label").GetComponent<UILabel>().text = config.Diamond + " " + LanguageConst.GetChinese(LanguageConst.DIAMONDS);
			// Single-rank tiers show one rank; others show "Rank start - Rank end".
			if (config.StartRank == config.EndRank)
			{
				row.FindChild("ContentItem/RankTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Rank) + " " + config.EndRank;
			}
			else
			{
				row.FindChild("ContentItem/RankTxt").GetComponent<UILabel>().text = string.Concat(new object[]
				{
					LanguageConst.GetChinese(LanguageConst.Rank),
					" ",
					config.StartRank,
					" - ",
					LanguageConst.GetChinese(LanguageConst.Rank),
					" ",
					config.EndRank
				});
			}
			row.FindChild("ContentItem/WeaponPoint/Label").GetComponent<UILabel>().text = config.Weapon + " " + LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade);
			row.FindChild("ContentItem/MatchPoint/Label").GetComponent<UILabel>().text = config.MatchPoint + " " + LanguageConst.GetChinese(LanguageConst.Match_Point);
		}
	}
}
