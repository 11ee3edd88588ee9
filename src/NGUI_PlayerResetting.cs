/*
 * Fills a reset confirmation panel with localized labels and reward figures read from PlayerData,
 * then wires its two buttons. Confirm runs the reset only when the player meets the level stored
 * in Const.PrestigeLevel. Both buttons then remove the panel through NGUIManager by its name.
 */
using UnityEngine;

public class NGUI_PlayerResetting : NGUI_Base
{
	void Start ()
	{
		Init();
	}

	private void Init()
	{
		transform.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.PRESTIGE_PANEL_TITLE);
		transform.FindChild("IntroTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_PANEL_DESCRIPTION);
		transform.FindChild("HeroBonusTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_HERO_BONUS_LABEL) + ":";
		transform.FindChild("FullTeamBonusTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_FULL_TEAM_LABEL) + ":";
		transform.FindChild("GateBonusTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_STAGE_COMPLETE_LABEL)+ ":";
		transform.FindChild("TotalBonusTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_TOTAL)+ ":";
 

		transform.FindChild("CancelBtn/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.CANCEL);
		transform.FindChild("SureBtn/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.PRESTIGE_BUTTON);

		transform.FindChild("HeroBonusNumTxt").GetComponent<UILabel>().text = BSingleton<PlayerData>.Instance.LevelAddRedHeart().ToString();
		// The full-team figure is the sum of the level and gate rewards only while no hero is
		// dead. For example, LevelAddRedHeart 5 and GateAddRedHeart 3 show 8 with a living team
		// and 0 otherwise.
		if(!BSingleton<PlayerHero>.Instance.IsHaveHeroDead())
		{
		   transform.FindChild("FullTeamBonusNumTxt").GetComponent<UILabel>().text = (BSingleton<PlayerData>.Instance.LevelAddRedHeart() + BSingleton<PlayerData>.Instance.GateAddRedHeart()).ToString();
		}
		else
		{
			transform.FindChild("FullTeamBonusNumTxt").GetComponent<UILabel>().text = "0";
		}
		transform.FindChild("GateBonusNumTxt").GetComponent<UILabel>().text = BSingleton<PlayerData>.Instance.GateAddRedHeart().ToString();
		// The total comes from RedHeartExchange rather than from adding up the figures shown
		// above.
		transform.FindChild("TotalBonusNumTxt").GetComponent<UILabel>().text =  BSingleton<PlayerData>.Instance.RedHeartExchange().ToString();
		UIEventListener.Get(transform.FindChild("CancelBtn").gameObject).onClick = delegate(GameObject o){
			BSingleton<NGUIManager>.Instance.Delete("NGUI_PlayerResetting");
		};
		UIEventListener.Get(transform.FindChild("SureBtn").gameObject).onClick = delegate(GameObject o){
			// The level constant is stored as a string, so uint.Parse throws if it is not a
			// non-negative integer.
			if(Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))))
			{
			   // PlayerResetting runs before coinDestroy. Below the required level, the panel just
			   // closes and nothing changes.
			   BSingleton<PlayerData>.Instance.PlayerResetting(); 
			   BSingleton<PlayerData>.Instance.coinDestroy();
			}
			BSingleton<NGUIManager>.Instance.Delete("NGUI_PlayerResetting");
		};

	}


	void Update ()
	{
		
	}
}
