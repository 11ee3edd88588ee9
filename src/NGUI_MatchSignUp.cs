/*
 * Drives the match sign-up panel. Start localizes the texts, fills the reward preview from
 * MatchRewardConfigMgr by grid position and wires the buttons, then asks PlayerMatch for the
 * sign-up info. The start button opens one of two further panels depending on prestige and level.
 * The prizes button opens NGUI_MatchReward on top. UpdateTimeTxt is public and refreshes the
 * countdown and the start button's enabled state.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUI_MatchSignUp : NGUI_Base
{
	private UIGrid rewardGrid;

	private UILabel timeTxt;

	private UIButton StartBtn;

	private void Start()
	{
		base.transform.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match);
		base.transform.FindChild("ContentTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Introduce);
		base.transform.FindChild("IntroTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Desc);
		base.transform.FindChild("Reward/WinnersBtn/Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Prizes_List);
		base.transform.FindChild("Reward/StartBtn/Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Start);
		this.timeTxt = base.transform.FindChild("TimeTxt").GetComponent<UILabel>();
		this.timeTxt.text = string.Empty;
		this.rewardGrid = base.transform.FindChild("Reward/Grid").GetComponent<UIGrid>();
		this.StartBtn = base.transform.FindChild("Reward/StartBtn").GetComponent<UIButton>();
		// The start button is enabled from the current sign-up time here, and set again from it on
		// every tick in UpdateTimeTxt.
		Utils.ButtonEnable(this.StartBtn, BSingleton<PlayerMatch>.Instance.SignUpTime > 0f);
		UIEventListener.Get(base.transform.FindChild("CloseBtn").gameObject).onClick = delegate(GameObject o)
		{
			// Closing removes the panel and turns the fairy state back on.
			BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchSignUp");
			BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
		};
		UIEventListener.Get(base.transform.FindChild("Reward/WinnersBtn").gameObject).onClick = delegate(GameObject o)
		{
			BSingleton<NGUIManager>.Instance.Add<NGUI_MatchReward>("NGUI_MatchReward");
		};
		UIEventListener.Get(base.transform.FindChild("Reward/StartBtn").gameObject).onClick = delegate(GameObject o)
		{
			// A player with no prestige yet below level 600 gets the tip screen; everyone else
			// gets the reset screen, whose prestige signs up.
			if (BSingleton<PlayerAchievement>.Instance.StatisticsData.PrestigeCount == 0L && BSingleton<PlayerData>.Instance.PlayerLevel < 600u)
			{
				BSingleton<NGUIManager>.Instance.Add<NGUI_StarMatchTip>("NGUI_StarMatchTip");
			}
			else
			{
				BSingleton<NGUIManager>.Instance.Add<NGUI_PlayerResetting>("NGUI_PlayerResetting");
			}
		};
		this.InitReward();
		BSingleton<PlayerMatch>.Instance.GetMatchSignUpInfo();
	}

	private void InitReward()
	{
		// Only diamond and weapon values are shown here. Row i reads ItemTable.Values[i], so the
		// table needs at least as many entries as the grid has rows.
		List<Transform> childList = this.rewardGrid.GetChildList();
		int count = childList.Count;
		for (int i = 0; i < count; i++)
		{
			Transform row = childList[i];
			MatchRewardConfig config = BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values[i];
			row.FindChild("Diamond/Label").GetComponent<UILabel>().text = config.Diamond + " " + LanguageConst.GetChinese(LanguageConst.DIAMONDS);
			row.FindChild("WeaponPoint/Label").GetComponent<UILabel>().text = config.Weapon + " " + LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade);
		}
	}

	/// <summary>
	/// The text shows the passed time, while the button check reads PlayerMatch.SignUpTime. The two
	/// can differ if the caller passes another value, and a SignUpTime of 0 disables the button.
	/// </summary>
	public void UpdateTimeTxt(float time)
	{
		this.timeTxt.text = vp_TimeUtility.TimeToString(time, true, true, true, false, false, false, ':') + LanguageConst.GetChinese(LanguageConst.Match_SignUpEnd);
		Utils.ButtonEnable(this.StartBtn, BSingleton<PlayerMatch>.Instance.SignUpTime > 0f);
	}

	private void Update()
	{
	}
}
