/*
 * Keeps the player's achievements and the statistics they are measured against. The achievement
 * list is built on first use, with one entry per configured achievement at level 0. Claiming a
 * reward reads the statistic named by the achievement's Type and compares it with the goal for the
 * current level. When Utils.IsEnough agrees, it grants that level's diamonds and advances the
 * level. StatisticsData holds one BigNum per AchievementType: most counters add up, while
 * ReachStage, OwnArtifacts and HeroDPS keep the highest value seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using W3b.Sine;

public class PlayerAchievement : BSingleton<PlayerAchievement>
{
	public void Init() 
	{
	}

	//集合数据////////////////////////

	private List<AchievementData> achievementList;
	/// <summary>
	/// The getter builds the list on demand, so it never returns null; assigning null through the
	/// setter makes the next read rebuild the list.
	/// </summary>
	public List<AchievementData> AchievementList
	{
		get
		{
			if(achievementList == null)
			{
				InitAchievementList();
			}
			return achievementList;
		}
		set
		{
			achievementList = value;
		}
	}

	//初始化成就列表
	private void InitAchievementList()
	{
		// The field is assigned before the loop because the loop adds through AchievementList, and
		// a null field would make the getter call back into this method without end.
		achievementList = new List<AchievementData>();
		foreach (AchievementConfig config in AchievementConfigMgr.Instance.ItemTable.Values)
		{
			AchievementList.Add(new AchievementData(config.Id,0));
		}
	}
	
	/// <summary>
	/// A linear search by Id that returns null when no entry matches.
	/// </summary>
	public AchievementData GetAchievementById(uint id)
	{
		foreach (AchievementData achievement in AchievementList)
		{
			if (achievement.Id == id)
			{
				return achievement;
			}
		}
		return null;
	}

	//关于成就奖励的领取
	public void GetAchievementReward(uint Id)
	{
		AchievementData mData = GetAchievementById(Id);
		AchievementConfig mConfig = AchievementConfigMgr.Instance.GetConfig(mData.Id);
		// CurLevel indexes both Reward and Goal, so once it reaches the number of rewards every
		// tier has been claimed; with two rewards, a CurLevel of 2 returns here.
		if(mData.CurLevel >= mConfig.Reward.Length)
		{
			return;
		}
		BigNum progress = GetStatisticsDataInfo(mConfig.Type);

		BigNum goal = BigMathTool.StringToBigNum(mConfig.Goal[mData.CurLevel], true);

		//开始条件判断
		if(Utils.IsEnough(goal,progress) == false)
		{
			return;
		}
		//条件满足
		BSingleton<PlayerData>.Instance.DiamondAdd(mConfig.Reward[mData.CurLevel]);
		mData.CurLevel ++;
	}

	//统计数据
	private StatisticsData statisticsData = null;		
	public StatisticsData StatisticsData
	{
		get
		{
			if(statisticsData ==null)
			{
				statisticsData = new StatisticsData();
			}
			return statisticsData;
		}
	}
	//统计数据相加
	public void StatisticsDataAdd(AchievementType type,BigNum addNum)
	{
		if(StatisticsData == null)
		{
			return;
		}
		StatisticsData.AddValue(type,addNum);
	}
	
	//通过type值获得statisticsdata的数据
	public BigNum GetStatisticsDataInfo(string type)
	{
		// The name is parsed ignoring case, and a name that matches no member makes Enum.Parse
		// throw; an AchievementType missing from the switch below returns 0.
		AchievementType mType = (AchievementType)System.Enum.Parse(typeof(AchievementType),type,true);
		BigNum progress = 0;
		
		switch(mType)
		{
		case AchievementType.MonsterKill:						
			progress = StatisticsData.MonsterKill;
			break;
		case AchievementType.CollectGold:						
			progress = StatisticsData.CollectGold;
			break;
		case AchievementType.ReachStage:						
			progress = StatisticsData.ReachStage;
			break;
		case AchievementType.CollectRelics:						
			progress = StatisticsData.CollectRelics;
			break;
		case AchievementType.OwnArtifacts:						
			progress = StatisticsData.OwnArtifacts;
			break;
		case AchievementType.HeroDPS:						
			progress = StatisticsData.HeroDPS;
			break;
		case AchievementType.BossKill:						//CUBE杀手
			progress = StatisticsData.BossKill;
			break;
		case AchievementType.TapCount:						
			progress = StatisticsData.TapCount;
			break;
		case AchievementType.PrestigeCount:						//转生大师
			progress = StatisticsData.PrestigeCount;
			break;
		case AchievementType.HeroLevelUp:						
			progress = StatisticsData.HeroLevelUp;
			break;
		case AchievementType.ChestsOpened:	
			progress = StatisticsData.ChestsOpened;
			break;
		case AchievementType.FairyCount:						//小宝召集令
			progress = StatisticsData.FairyCount;
			break;
		case AchievementType.JumpAttackCount:
			progress = StatisticsData.JumpAttackCount;
			break;
		case AchievementType.CriticalAttackCount:
			progress = StatisticsData.CriticalAttackCount;
			break;
		}
		return progress;
	}
}



public class StatisticsData{
	
	public BigNum MonsterKill;							//杀戮者
	public BigNum CollectGold;							//金币收集大师
	public BigNum ReachStage;							//勇往直前 最大关卡
	public BigNum CollectRelics;						//神器收藏大师
	public BigNum OwnArtifacts;							//封印持有大师
	public BigNum HeroDPS;								//英雄组合大师
	public BigNum BossKill;								//CUBE杀手
	public BigNum TapCount;								//点击狂魔
	public BigNum PrestigeCount;						//转生大师
	public BigNum HeroLevelUp;							//英雄提升大师
	public BigNum ChestsOpened;							//寻宝专家
	
	public BigNum	FairyCount;							//小宝召集令
	
	public BigNum JumpAttackCount;
	public BigNum CriticalAttackCount;
	
	/// <summary>
	/// Every counter starts at 0, so the first AddValue adds to zero or compares against it.
	/// </summary>
	public StatisticsData()
	{
		MonsterKill = 0;
		CollectGold = 0;
		ReachStage = 0;
		CollectRelics = 0;
		OwnArtifacts = 0;
		HeroDPS = 0;
		BossKill = 0;
		TapCount = 0;
		PrestigeCount = 0;
		HeroLevelUp = 0;
		ChestsOpened = 0;
		FairyCount = 0;
		JumpAttackCount = 0;
		CriticalAttackCount = 0;
	}
	
	/// <summary>
	/// Replaces all 14 counters with values parsed from the saved record's strings.
	/// </summary>
	public void LocalToPlayerData(t_StatisticsData data)
	{
		MonsterKill = BigMathTool.StringToBigNum(data.MonsterKill);
		BossKill = BigMathTool.StringToBigNum(data.BossKill);
		ChestsOpened = BigMathTool.StringToBigNum(data.ChestsOpened);
		CollectGold = BigMathTool.StringToBigNum(data.CollectGold);
		CollectRelics = BigMathTool.StringToBigNum(data.CollectRelics);
		CriticalAttackCount = BigMathTool.StringToBigNum(data.CriticalAttackCount);
		FairyCount = BigMathTool.StringToBigNum(data.FairyCount);
		HeroDPS = BigMathTool.StringToBigNum(data.HeroDPS);
		HeroLevelUp = BigMathTool.StringToBigNum(data.HeroLevelUp);
		JumpAttackCount = BigMathTool.StringToBigNum(data.JumpAttackCount);
		OwnArtifacts = BigMathTool.StringToBigNum(data.OwnArtifacts);
		PrestigeCount = BigMathTool.StringToBigNum(data.PrestigeCount);
		ReachStage = BigMathTool.StringToBigNum(data.ReachStage);
		TapCount = BigMathTool.StringToBigNum(data.TapCount);
	}

	//统计数据相加
	public void AddValue(AchievementType type, BigNum addNum)
	{
		switch(type)
		{
		case AchievementType.MonsterKill:						
			MonsterKill +=addNum;
			break;
		case AchievementType.CollectGold:						
			CollectGold +=addNum;
			break;
		case AchievementType.ReachStage:						
			// ReachStage keeps the highest stage: with ReachStage at 50, adding 40 leaves 50 and
			// adding 60 sets 60. OwnArtifacts and HeroDPS below work the same way.
			if(ReachStage < addNum)
			{
				ReachStage = addNum;
			}						
			break;
		case AchievementType.CollectRelics:						
			CollectRelics +=addNum;
			break;
		case AchievementType.OwnArtifacts:						
			if(OwnArtifacts <addNum)
			{
				OwnArtifacts = addNum;
			}								
			break;
		case AchievementType.HeroDPS:						
			if(HeroDPS <addNum)
			{
				HeroDPS = addNum;
			}					
			break;
		case AchievementType.BossKill:						//CUBE杀手
			BossKill +=addNum;
			break;
		case AchievementType.TapCount:						
			TapCount +=addNum;
			break;
		case AchievementType.PrestigeCount:						//转生大师
			PrestigeCount +=addNum;
			break;
		case AchievementType.HeroLevelUp:						
			HeroLevelUp +=addNum;
			break;
		case AchievementType.ChestsOpened:	
			ChestsOpened +=addNum;
			break;
		case AchievementType.FairyCount:						//小宝召集令
			FairyCount +=addNum;
			break;

		case AchievementType.JumpAttackCount:
			JumpAttackCount +=addNum;
			break;
		case AchievementType.CriticalAttackCount:
			CriticalAttackCount +=addNum;
			break;
		}
	}
	
}
