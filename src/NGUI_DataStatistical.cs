/*
 * Fills a statistics panel once when it starts: a current block of live multipliers and levels
 * read from player singletons, and a cumulative block of lifetime counters read from
 * PlayerAchievement. Every label is found by a fixed child path and given either a localized title
 * or a value, so the values do not change while the panel stays open. The close button deletes the
 * panel through NGUIManager and turns the main screen's fairy state back on.
 */
using UnityEngine;

public class NGUI_DataStatistical : NGUI_Base {

	/// <summary>
	/// Runs once, before the first Update after NGUIManager adds this script to the new panel.
	/// </summary>
	private void Start ()
	{
			// Both blocks are filled before the close button is wired, so a missing child in
			// either stops Start before the button gets its handler.
			InitCurInfo ();
			InitTotalInfo ();

			// The handler deletes by the literal name NGUI_DataStatistical, which must match the
			// name the panel was added under.
			UIEventListener.Get (transform.FindChild ("CloseBtn").gameObject).onClick = 
				(GameObject o) => {
						BSingleton<NGUIManager>.Instance.Delete ("NGUI_DataStatistical");
						// The fairy state is restored only after the panel is deleted, the same
						// order as the achievement panel's close.
						BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
				};
	}

	/// <summary>
	/// Inits the current info.
	/// </summary>
	private void InitCurInfo ()
	{
				// Titles and descriptions are localized through GetChinese with LanguageConst
				// keys.
				transform.FindChild ("Title").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.STATS);
				transform.FindChild ("TitleDesc").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.STATS_DESCRIPTION);
				transform.FindChild ("CurStatisticalInfo/CurrentTitleTxt").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.CURRENT);
				transform.FindChild ("CurStatisticalInfo/HeroLevelTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_HERO_LEVELS);
				// Plain numbers become text by concatenation with an empty string, so each uses
				// its default ToString.
				transform.FindChild ("CurStatisticalInfo/HeroLevelTxt").GetComponent<UILabel> ().text = "" + BSingleton<PlayerHero>.Instance.AllHeroLevel;
				transform.FindChild ("CurStatisticalInfo/CriticalChanceTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.CRITICAL_CLICK_CHANCE);
				// Shown exactly as CriticalRate returns it, with no percent formatting added here.
				transform.FindChild ("CurStatisticalInfo/CriticalChanceTxt").GetComponent<UILabel> ().text = "" + BSingleton<PlayerData>.Instance.CriticalRate ();
				transform.FindChild ("CurStatisticalInfo/TapDamageTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.DPS_MULTIPLIER);
				transform.FindChild ("CurStatisticalInfo/TapDamageTxt").GetComponent<UILabel> ().text = "" + BSingleton<PlayerData>.Instance.ExtraDamageAdd ();
				transform.FindChild ("CurStatisticalInfo/CriticalDamageTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.CRITICAL_CLICK_MULTIPLIER);
				transform.FindChild ("CurStatisticalInfo/CriticalDamageTxt").GetComponent<UILabel> ().text = "" + BSingleton<PlayerData>.Instance.CriticalDamageAdd ();
				transform.FindChild ("CurStatisticalInfo/GoldAddTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_GOLD_MULTIPLIER);
				// GoldAddPercent is likewise shown as returned, unformatted.
				transform.FindChild ("CurStatisticalInfo/GoldAddTxt").GetComponent<UILabel> ().text = "" + BSingleton<PlayerStage>.Instance.GoldAddPercent ();
	}

	/// <summary>
	/// Inits the total info.
	/// </summary>
	private void InitTotalInfo ()
	{
				transform.FindChild ("TotalStatisticalInfo/TotalTitleTxt").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.CUMULATIVE);
				transform.FindChild ("TotalStatisticalInfo/TotalGoldTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_GOLD);
				// Each cumulative value is fetched with the AchievementType member's name as a
				// string key and formatted with GetBigNumDes, the same lookup UpdateItem makes
				// with config.Type.
				transform.FindChild ("TotalStatisticalInfo/TotalGoldTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.CollectGold.ToString()));
				transform.FindChild ("TotalStatisticalInfo/TotalClickTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_CLICKS);
				transform.FindChild ("TotalStatisticalInfo/TotalClickTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.TapCount.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalMonsterKillTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_MONSTER_KILLS);
				transform.FindChild ("TotalStatisticalInfo/TotalMonsterKillTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.MonsterKill.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalBossKillTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_BOSS_KILLS);
				transform.FindChild ("TotalStatisticalInfo/TotalBossKillTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.BossKill.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalCriticalsTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_CRITICALS);
				transform.FindChild ("TotalStatisticalInfo/TotalCriticalsTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.CriticalAttackCount.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalChestOpenTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TREASURE_CHESTS);
				transform.FindChild ("TotalStatisticalInfo/TotalChestOpenTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.ChestsOpened.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/MaxLevelTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.HIGHEST_LEVEL);
				// The highest level comes from the ReachStage statistic, not from current stage
				// state.
				transform.FindChild ("TotalStatisticalInfo/MaxLevelTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.ReachStage.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalPrestigeTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.TOTAL_PRESTIGES);
				transform.FindChild ("TotalStatisticalInfo/TotalPrestigeTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.PrestigeCount.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalRedHeartTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.RELICS);
				// The relic total is the CollectRelics statistic, shown under the RELICS title.
				transform.FindChild ("TotalStatisticalInfo/TotalRedHeartTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (AchievementType.CollectRelics.ToString())); ;
				transform.FindChild ("TotalStatisticalInfo/TotalFairyTitle").GetComponent<UILabel> ().text = LanguageConst.GetChinese (LanguageConst.FAIRIES);
				// Adding a row means adding both a Title and a Txt child at matching paths in the
				// prefab and a line here.
				transform.FindChild ("TotalStatisticalInfo/TotalFairyTxt").GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo(AchievementType.FairyCount.ToString()));
	}

	private void Update ()
	{

	}
}
