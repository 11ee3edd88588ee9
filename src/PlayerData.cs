/*
 * Holds the player's core state in one singleton: gold, diamonds, RedHeart, level, base and
 * effective tap damage, and the active skills. Most property setters push their change straight
 * into the NGUI panels, which are null-checked because they only exist after InitNguiMain runs.
 * Tap damage comes from UpdateTapDamage, which combines the level-based base damage with bonuses
 * that PlayerHero, PlayerArtifact, PlayerFairy and the active skills report. PlayerResetting runs
 * the prestige sequence: it converts progress into RedHeart first, then resets the stage, heroes,
 * level, gold and active skills. Active skills are tracked by id in usedSkills; UsePlayerSkill
 * starts their effects and UpdatePlayerSkillDur ends them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using W3b.Sine;
public class PlayerData : BSingleton<PlayerData> {
	/// <summary>
	/// Unity object references, tested with Unity's bool conversion before most uses. They stay
	/// unset until InitNguiMain assigns them.
	/// </summary>
	public NGUI_Main Ngui_Main;
	public NGUI_PlayerInfo Ngui_playerInfo;
	public NGUI_Effect Ngui_Effect;
	//技能列表
	List<SkillData> skills;
	//离线金币
	public BigNum OffLineGold;
	//玩家是否在转生中
	public bool IsResetting;
    //分身计时器
    vp_Timer.Handle cloneTimer;
    /// <summary>
    /// When true, CloneAttack returns without starting a clone timer.
    /// </summary>
    public bool shutdonw;
	//总伤害加成
	public BigNum adds = 1;
    private string playerName = string.Empty;
	//点击伤害
	BigNum baseDamage = 1;
	BigNum redHeart = 0;
    BigNum tapDamage = 1;
	uint level = 1;
	//玩家钻石数量
	BigNum playerDiamond = 0;
	BigNum matchPoint = 0;
	bool isfirst = true;
	BigNum playerGold = 0;
    public BigNum guid = 1000;
    
    public int playerSkillListLength = 8;
  
    /// <summary>
    /// Added to total hero damage when InitOfflineReward estimates the kill time.
    /// </summary>
    public BigNum jiuwei = 0; //玩家装备的九尾数量


    
    public PlayerData() {
    }

	/// <summary>
	/// Inits the N gu i main.
	/// </summary>
	public void InitNguiMain() {
		// Ngui_Main is fetched first because CheckOfflineTime below is called on it.
		// PlayerArtifact.Init runs before UpdateTapDamage, so the artifact total is current when
		// tap damage is computed.
		Ngui_Main = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_Main>("NGUI_Main");
		BSingleton<PlayerStage>.Instance.Init ();
		BSingleton<PlayerHero>.Instance.Init();
		BSingleton<PlayerAchievement>.Instance.Init ();
		BSingleton<PlayerHero>.Instance.updateLightHeroNum ();
		BSingleton<PlayerFairy> .Instance.Init();
		BSingleton<PlayerArtifact>.Instance.Init();
		BSingleton<PlayerMatch>.Instance.Init();
        BSingleton<PlayerSound>.Instance.InitSound();
		Ngui_Main.CheckOfflineTime ();
        // The player info panel must exist before UpdateTapDamage so the tap damage text gets
        // refreshed. Ngui_Effect is assigned only at the very end.
        BSingleton<NGUIManager>.Instance.Add<NGUI_PlayerInfo>("NGUI_PlayerInfo");
        Ngui_playerInfo = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_PlayerInfo>("NGUI_PlayerInfo");
        Ngui_playerInfo.Init();

        BSingleton<PlayerHero>.Instance.CheakNewHero();
        UpdateTapDamage();
        BSingleton<NGUIManager>.Instance.Add<NGUI_Effect>("NGUI_Effect");
	    Ngui_Effect = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_Effect>("NGUI_Effect");
	}

	/// <summary>
	/// 玩家点击伤害
	/// </summary>
	/// <value>玩家点击伤害</value>
	public BigNum TapDamage {
		get {
			return this.tapDamage;
		}
		set {
			this.tapDamage = value;
		}
	}

    /// <summary>
    /// 玩家基础点击伤害
    /// </summary>
    /// <value>玩家基础点击伤害</value>
    public BigNum BaseTapDamage
    {
        get { return baseDamage; }
        set
        {
            // Every base damage change immediately recomputes TapDamage and refreshes the UI.
            baseDamage = value;
            this.UpdateTapDamage();
        }
    }

	/// <summary>
	/// 刷新基础点击伤害
	/// </summary>
	void UpdateBaseTapDamage() {
		// Recomputes base damage for the current level. Assigning through the property also
		// triggers UpdateTapDamage.
		BaseTapDamage = BigNumDataMgr.MathAction_Damage (Const.PlayerDamage_Multiple, (int)PlayerLevel, Const.GetConst (Const.PlayerDamage_Multiple));
    }

	/// <summary>
	/// 刷新点击伤害
	/// </summary>
    public void UpdateTapDamage()
    {
		float extraDamageAdd = ExtraDamageAdd ();
		// TapDamage = floor(base × adds × (1 + extra) + DpsToDamageAdd × AllHeroDamage). With base
		// 10, adds 1, extra 0.5 and no hero term, the result is 15.
		TapDamage = BigMathTool.Flooring (BaseTapDamage * this.adds * ((BigNum)extraDamageAdd + 1) + BSingleton<PlayerHero>.Instance.DpsToDamageAdd * BSingleton<PlayerHero>.Instance.AllHeroDamage);
        Debug.Log(adds);
        
		if (Ngui_Main) {
			Ngui_Main.UpdateTapDamage();
		}
		if (Ngui_playerInfo) {
			Ngui_playerInfo.UpdateTapDamageTxt();
		}
    }


	/// <summary>
	/// 玩家每次升级点击增加
	/// </summary>
	/// <value>The damage add.</value>
    public BigNum DamageAdd
    {
		// Computed fresh on every read.
		get { return UpdateDamageAdd(); }
    }

	BigNum UpdateDamageAdd ()
	{
        // Returns the base damage at the next level minus the current base damage. If the next
        // level gives 12 and the current base is 10, the result is 2.
        BigNum nextDamage = BigNumDataMgr.MathAction_Damage(Const.PlayerDamage_Multiple + "Next", (int)PlayerLevel + 1, Const.GetConst(Const.PlayerDamage_Multiple));
		return nextDamage - BaseTapDamage;
	}

	/// <summary>
	/// 其他额外伤害加成
	/// </summary>
	/// <value>The extra damage add.</value>
	public float ExtraDamageAdd() {
		// Sums the fractional tap bonuses from heroes, from artifacts of bonus type 29, and from
		// active player and fairy skills of the tap damage type. UpdateTapDamage adds 1 to this
		// sum.
		float sum = 0.0f;
		sum += BSingleton<PlayerHero>.Instance.TapDamageAdd;
        sum += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(29);
        sum += this.GetSkillEffectByType((uint)SkillType.IncreaseTapDamageType);
        sum += BSingleton<PlayerFairy>.Instance.GetSkillEffectByType((uint)SkillType.IncreaseTapDamageType);
        return sum;
    }

	/// <summary>
	/// 玩家红心值
	/// </summary>
	/// <value>The red heart.</value>
	public BigNum RedHeart {
		get {
			return redHeart;
		}
		set {
			// Every RedHeart change, including purchases and refunds, refreshes the artifact info
			// panel.
			redHeart = value;

			if(Ngui_playerInfo){
				Ngui_playerInfo.UpdateArtifactInfo ();
			}
		}
	}

	/// <summary>
	/// 暴击率
	/// </summary>
	/// <value>玩家暴击率</value>
	public float CriticalRate() {
		//玩家暴击率
		float initCritical = Const.GetConstf (Const.InitCritical);
		float rate = 0.0f;
		rate += BSingleton<PlayerHero>.Instance.CritRateAdd;
		rate += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(4);
        rate += BSingleton<PlayerData>.Instance.GetSkillEffectByType((uint)SkillType.CriticalChanceType);
        rate += BSingleton<PlayerFairy>.Instance.GetSkillEffectByType((uint)SkillType.CriticalChanceType);
        // The sum is capped at MaxCritical. There is no lower bound.
        float critical = initCritical + rate;
        if (critical > Const.GetConstf(Const.MaxCritical))
            critical = Const.GetConstf(Const.MaxCritical);
		return critical;
	}
	/// <summary>
	/// 暴击伤害加成
	/// </summary>
	/// <value>The critical damage add.</value>
	public float CriticalDamageAdd() {
		float add = 0.0f;
		add += BSingleton<PlayerHero>.Instance.CritDamageAdd;
		add += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(17);
		return add;
	}

	/// <summary>
	/// 玩家钻石数量
	/// </summary>
	/// <value>The player diamond.</value>
	public BigNum PlayerDiamond {
		get {
			return this.playerDiamond;
		}
		set {
			// The value is floored, so fractional diamonds are dropped. DiamondAdd with a negative
			// amount spends diamonds.
			this.playerDiamond = BigMathTool.Flooring(value);
			if(Ngui_playerInfo) {
				Ngui_playerInfo.UpdateDiamond(PlayerDiamond);
			}
		}
	}

	/// <summary>
	/// 玩家的匹配积分
	/// </summary>
	/// <value>玩家的匹配积分</value>
	public BigNum MatchPoint {
		get {
			return this.matchPoint;
		}
		set {
			this.matchPoint = value;
		}
	}

	/// <summary>
	/// 玩家金币数量
	/// </summary>
	/// <value>玩家金币</value>
	public BigNum PlayerGold {
		get {
			return this.playerGold;
		}
		set {
			// The value is floored. Each gold change re-evaluates lit heroes, new heroes, the
			// skill list and the hero items, so frequent small changes refresh many panels.
			this.playerGold = BigMathTool.Flooring(value);
            BSingleton<PlayerHero>.Instance.updateLightHeroNum();
            if (Ngui_Main) {
                Ngui_Main.updatePlayerGold();
            }
            if (Ngui_playerInfo)
            {
                BSingleton<PlayerHero>.Instance.CheakNewHero();
                Ngui_playerInfo.UpdatePlayerSkillList();
                Ngui_playerInfo.UpdateGoldTxt();
                Ngui_playerInfo.updateHeroItems();
            }
		}
	}

	/// <summary>
	/// 玩家对应下次升级所需金币
	/// </summary>
	/// <value>The level up cost.</value>
	public BigNum LevelUpCost {
		get {
			BigNum levelUpCost = BigNum.Create();
			// Fractional modifier from artifacts of bonus type 24. An effect e multiplies the cost
			// by (1 + e).
			float lvUpByArtifact = BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(24);
			// Up to PlayerFastUpgradeLevel the cost is floor((base cost + level) ×
			// multiple^level). Above that level, BigNumDataMgr.MathAction computes it from the max
			// base cost.
			if (this.PlayerLevel <= Const.GetConst (Const.PlayerFastUpgradeLevel)) {
				levelUpCost = BigMathTool.Flooring((Const.GetConst(Const.PlayerLevelUpCost) + (int)this.PlayerLevel) * BigMathTool.PowFloor((Const.GetConst(Const.PlayerLevelUpCost_Multiple)), (int)PlayerLevel, 2));
			} else {
				levelUpCost = BigNumDataMgr.MathAction(Const.PlayerLevelUpCost_Multiple, Const.GetConst(Const.PlayerLevelUpMaxBaseCost), (int)PlayerLevel);
			}
			if (lvUpByArtifact != 0) {
				levelUpCost = BigMathTool.Flooring(levelUpCost * (1f + lvUpByArtifact) );;
			}
			return levelUpCost;
		}
	}

	/// <summary>
	/// 获取升到多少级所需金币
	/// </summary>
	/// <returns>升到多少级所需金币.</returns>
	/// <param name="level">Level.</param>
	public BigNum GetLevelUpCostByLevel(uint level) {
		BigNum cost = BigNum.Create();
		BigNum multipl = Const.GetConst(Const.PlayerLevelUpCost_Multiple);
		BigNum levelUpCost = this.LevelUpCost;
		for (int i = 0; i < level; i++) {
			if(i == 0) {
				cost += levelUpCost;
				continue;
			}
			levelUpCost = BigMathTool.Flooring(levelUpCost * multipl);
			cost += levelUpCost;
		}
		return cost;
	}

	/// <summary>
	/// 玩家等级
	/// </summary>
	/// <value>The player level.</value>
	public uint PlayerLevel {
		get {
			return this.level;
		}
		set {
			this.level = value;
		}
	}

	/// <summary>
	/// 玩家名字
	/// </summary>
	/// <value>玩家名字</value>
	public string PlayerName {
		get {
			return this.playerName;
		}
		set {
			this.playerName = value;
		}
	}

	/// <summary>
	/// 玩家第一次注册
	/// </summary>
	/// <value><c>true</c> if is frist; otherwise, <c>false</c>.</value>
	public bool IsFrist {
		get {
			return isfirst;
		}
		set {
			isfirst = value;
		}
	}

	/// <summary>
	/// 玩家技能列表
	/// </summary>
	/// <value>The skills.</value>
	public List<SkillData> Skills {
		get {
			// Built lazily. Setting Skills to null makes the next read rebuild a fresh list
			// through InitSkills, which PlayerInfoInit relies on.
			if (skills != null) {

			} else {
				skills = this.InitSkills ();
			}
			return this.skills;
		}
		set {
			skills = value;
			if (Ngui_Main) {
				Ngui_Main.updateSkillGrid();
			}
		}
	}

    public void UpdateSkillCdTime()
    {
        foreach (SkillData skillData in Skills)
        {
            // Subtracts the seconds spent offline from each cooldown and clamps at 0. A 30
            // cooldown after 45 offline becomes 0.
            float cd = skillData.CdTime - BSingleton<OfflineTime>.Instance.offlineTime;
            skillData.CdTime = cd < 0 ? 0 : cd;
        }
        if (Ngui_Main)
        {
            Ngui_Main.updateSkillGrid();
        }
    }

	/// <summary>
	/// 技能升级
	/// </summary>
	/// <param name="skillData">技能数据</param>
	public void SkillLevelUp(SkillData skillData) {
		// The price is read before the level changes, so the player pays the current level's cost.
		// The gold is written last through the PlayerGold setter.
		BigNum gold = this.PlayerGold - skillData.SkillLevelUpCost;
		// A skill below level 1 is being unlocked rather than levelled up.
		if (skillData.SkillLevel < 1) {
            skillData.SkillLevel = 1;
            skillData.isUnlock = true;
			if (Ngui_Main) {
				Ngui_Main.updateSkillGrid();
			}
		}
		else {
			skillData.SkillLevel += 1;
			
			
		}
		this.PlayerGold = gold;
	}



	/// <summary>
	/// 添加技能列表
	/// </summary>
	/// <returns>The skill.</returns>
	List<SkillData> InitSkills() {
		List<ActiveSkillConfig> list = BSingleton<ActiveSkillConfigMgr>.Instance.ItemTable.Values.ToList();
		// Sorted by UnlockLevel in ascending order, so the list order follows unlock order. Only
		// configs whose Owner is a single space are kept.
		Utils.ListSort<ActiveSkillConfig>("UnlockLevel", "asc", list);
		List<SkillData> skills = new List<SkillData>();
		foreach (ActiveSkillConfig item in list) {
			if (item.Owner != " ")
				continue;
			 SkillData data = new SkillData();
			data.SkillId = item.SkillId;
			skills.Add(data);
		}
		return skills;
	}

	/// <summary>
	/// 通过ID获取技能信息
	/// </summary>
	/// <returns>The skill by identifier.</returns>
	/// <param name="skillId">Skill identifier.</param>
	public SkillData GetSkillById(uint skillId) {
		foreach (SkillData data in Skills) {
			if (data.SkillId == skillId) {
				return data;
			}
		}
		return null;
	}


	/// <summary>
	/// 玩家升级
	/// </summary>
	/// <param name="level">升级级数</param>
	public void PlayerLevelUp(uint level) {
			// The cost is computed from the current level before PlayerLevel is raised.
			// UpdateBaseTapDamage then refreshes both base and tap damage for the new level.
			PlayerGold -= GetLevelUpCostByLevel(level);
			PlayerLevel += level;
			UpdateBaseTapDamage();
	}

	/// <summary>
	/// 获得金币
	/// </summary>
	/// <param name="gold">Gold.</param>
	public void GoldAdd(BigNum gold) {
		PlayerGold += gold;
        // Feeds the gold-collected achievement with the amount received.
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.CollectGold, gold);
	}

	/// <summary>
	/// 获得钻石
	/// </summary>
	/// <param name="diamond">Diamond.</param>
	public void DiamondAdd(BigNum diamond) {
		// Negative amounts spend diamonds. The setter floors the result.
		PlayerDiamond += diamond;
	}

	/// <summary>
	/// 获得红心值
	/// </summary>
	/// <param name="redHeart">Red heart.</param>
	public void RedHeartAdd(BigNum redHeart) {
		RedHeart += redHeart;
        // Feeds the relics-collected achievement with the amount received.
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.CollectRelics, redHeart);
	}

	/// <summary>
	/// 转生时玩家数据重置
	/// </summary>
	public void PlayerResetting() {
		// RedHeart must be computed first, because it reads the current gate, player level and
		// hero levels, which the steps below reset.
		BSingleton<PlayerData>.Instance.RedHeartAdd(RedHeartExchange());
        coinDestroy();
        coinDestroy();
		// The gate is reset only after GateAddRedHeart has used the old gate.
		BSingleton<PlayerStage>.Instance.CurGate = 1;
		BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.PrestigeCount, 1);
		//重置商品的购买状态和购买价格
		BigNumDataMgr.ClearData();
		BSingleton<PlayerStage>.Instance.StageInit();
		BSingleton<PlayerHero>.Instance.HeroInit();
		IsResetting = true;
		Ngui_playerInfo.PlayerResetUpdate();
		// PlayerInfoInit resets level, gold and skills. Clearing active skills afterwards also
		// stops any running clone attack.
		PlayerInfoInit();
        PlayerUsedSkillResetting();
		BSingleton<PlayerMatch>.Instance.PlayerSignUpMatch();
	}

	void PlayerInfoInit() {
		if (Ngui_playerInfo) {
			Ngui_playerInfo.UpdateAllPlayerSkillList();
		}
		// Setting Skills to null forces InitSkills to rebuild the list on its next read. Level,
		// base damage and gold then go back to their starting values through their setters.
		Skills = null;
		PlayerLevel = 1;
		BaseTapDamage = 1;
		PlayerGold = 0;
		Ngui_playerInfo.UpdateArtifactInfo ();
		UpdateBaseTapDamage();

	}

    /// <summary>
    /// 金币销毁
    /// </summary>
    public void coinDestroy()
    {
        // Hides the offline button, then destroys every CoinDrop under Coins.
        if (Ngui_Main.transform.FindChild("functionBtns/OfflineBtn") != null)
        {
            Ngui_Main.transform.FindChild("functionBtns/OfflineBtn").gameObject.SetActive(false);
        }
        CoinDrop[] coins = Ngui_Main.transform.FindChild("Coins").GetComponentsInChildren<CoinDrop>();
        
        if (coins.Length == 0)
        {
            // With no coins on screen, the method returns early and leaves gold and heroes
            // unchanged.
            return;
        }

        for (int i = 0; i < coins.Length; i++)
        {
            MonoBehaviour.Destroy(coins[i].gameObject);
        }
        //金币清零
        BSingleton<PlayerData>.Instance.playerGold = 0;
        BSingleton<PlayerHero>.Instance.HeroInit();

    }

	/// <summary>
	/// 转生时红心值兑换
	/// </summary>
	/// <returns>The heart exchange.</returns>
	public int RedHeartExchange() {
		// Adds the level-based and gate-based RedHeart, then multiplies the total by
		// RedheartMultipleByHero when no hero is dead.
		int exchange = 0;
		exchange += LevelAddRedHeart();
		exchange += GateAddRedHeart();
		if (!BSingleton<PlayerHero>.Instance.IsHaveHeroDead()) {
			exchange *= (int)Const.GetConstf(Const.RedheartMultipleByHero);
		}
		return exchange;
	}

	/// <summary>
	/// 红心值加成
	/// </summary>
	/// <returns>The add number.</returns>
	float RedHeartAddNum() {
		return BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(22);
	}

	/// <summary>
	/// 等级换算红心值
	/// </summary>
	/// <returns>The add red heart.</returns>
	public int LevelAddRedHeart() {
		int level = BSingleton<PlayerHero>.Instance.AllHeroLevel + (int)BSingleton<PlayerData>.Instance.PlayerLevel;
		// Integer division drops any remainder. For example, 250 combined levels over a divisor of
		// 100 give 2, and a bonus of 0.5 then makes ceil(3.0) = 3.
		int redheart = level / (int)Const.GetConstf(Const.RedHeartExchangeLevelAdd);
		return Mathf.CeilToInt(redheart * (1 + RedHeartAddNum()));
	}

	/// <summary>
	/// 层级换算红心值
	/// </summary>
	/// <returns>The add red heart.</returns>
	public int GateAddRedHeart() {
		float redheart = 0f;
		int addPassGate = Const.GetConstInt(Const.RedHeartExchangeAddGate);
		// Gates below the start gate give nothing.
		int level = Mathf.Max(0, BSingleton<PlayerStage>.Instance.CurGate - Const.GetConstInt(Const.RedHeartExchangeStartGate)) / addPassGate;
		redheart = level * Const.GetConstf(Const.RedHeartBaseNum);
		return Mathf.CeilToInt(redheart * (1 + RedHeartAddNum()));
	}


	/// <summary>
	/// 计算离线金币
	/// </summary>
	/// <returns>The offline reward.</returns>
	public BigNum InitOfflineReward() {
		// Returns 0 when the player was offline for one minute or less, or when heroes deal no
		// damage.
		if (BSingleton<OfflineTime>.Instance.offlineTime <= Const.ONE_Minute) {
			return new BigNum(0);
		}
		if (BSingleton<PlayerHero>.Instance.AllHeroDamage <= 0) {
			return new BigNum(0);
		}
		BigNum allHeroDamage = BSingleton<PlayerHero>.Instance.AllHeroDamage;
		BigNum monsterHp = BSingleton<PlayerStage>.Instance.MonsterHp;
		BigNum monsterGold = BSingleton<PlayerStage>.Instance.BaseMonsterGold;
		BigNum killMonsterTime = 3;
		// Estimates the hits needed per monster, 3 by default. With HP 100 against 30 damage, the
		// estimate is ceil(3.33) = 4.
		if (monsterHp > allHeroDamage + jiuwei) {
            killMonsterTime = BigMathTool.Ceiling(monsterHp / (allHeroDamage + jiuwei));
		}
		// The reward is floor(offline time × monster gold / kill time). With 600, 2 and 4, the
		// reward is 300.
		BigNum offlineReward = BigMathTool.Flooring(BSingleton<OfflineTime>.Instance.offlineTime * monsterGold / killMonsterTime);
       
		// Clearing the offline time makes a second call return 0. UpdateSkillCdTime only sees the
		// offline time if it runs before this.
		BSingleton<OfflineTime>.Instance.offlineTime = 0;
		
		return offlineReward;
	}

	/// <summary>
	/// 获取离线奖励
	/// </summary>
	public void GetOfflineReward() {
		// Pays out the stored amount as a gold drop. OffLineGold is cleared afterwards.
		BigNum offlineReward = OffLineGold;
		if (Ngui_Main) {
			Ngui_Main.GoldDrop(offlineReward, GoldDropNumType.OfflineGold);
		}
		OffLineGold = 0;
	}

    /// <summary>
    /// Ids of active skills currently in effect. GetSkillEffectByType reads bonuses only from
    /// these.
    /// </summary>
    List<uint> usedSkills = new List<uint>();

    public List<uint> UsedSkills {
        get {
            return this.usedSkills;
        }
    }

    public void UsePlayerSkill(uint skillId) {
        // A skill that is already active is ignored.
        if (UsedSkills.Contains(skillId)) {
            return ;
        }
		SkillData data = GetSkillById(skillId);

        // The id is added before the effects run, so UpdateTapDamage in the tap damage branch
        // already sees the new bonus through GetSkillEffectByType.
        UsedSkills.Add(skillId);

		ActiveSkillConfig config = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(data.SkillId);
		if(config.SkillType == (uint)SkillType.FatalAttackType) {
			BSingleton<PlayerStage>.Instance.FatalAttack(data);
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.TapDamage, Vector3.zero, true);
		} else if(config.SkillType == (uint)SkillType.HeroAttackSpeedType) {
			if(Ngui_Main) {
				Ngui_Main.IsHeroSpeedUp(true);
			}
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.HeroAttackSpeed, Vector3.zero, true);
		} else if(config.SkillType == (uint)SkillType.CloneAttackType) {
			CloneAttack(skillId);
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.CloneAttack, Vector3.zero, true);
			BSingleton<PlayerSound>.Instance.AddSoundOnce(SoundType.CloneAttackSound);
		} else if(config.SkillType == (uint)SkillType.IncreaseTapDamageType) {
            BSingleton<PlayerData>.Instance.UpdateTapDamage();
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.IncreaseTapDamage, Vector3.zero, true);
		} else if(config.SkillType == (uint)SkillType.CriticalChanceType) {
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.CriticalChance, Vector3.zero, true);
		} else if(config.SkillType == (uint)SkillType.MonsterGoldType) {
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.MonsterGold, Vector3.zero, true);
		}
    }

    public void UpdatePlayerSkillDur(uint skillId, float durationTime, float coolDown)
    {
        SkillData data = GetSkillById(skillId);
        if (data == null)
        {
            return;
        }
        data.durationTime = durationTime;
        data.CdTime = coolDown;
        // When the duration runs out for an active skill, it is removed and its lasting effect is
        // undone. Removing it first means the UpdateTapDamage call drops its bonus.
        if (durationTime <= 0)
        {
            if (UsedSkills.Contains(skillId))
            {
                UsedSkills.Remove(skillId);
                
                ActiveSkillConfig config = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(data.SkillId);

                if(config.SkillType == (uint)SkillType.HeroAttackSpeedType) {
                    if(Ngui_Main) {
                        Ngui_Main.IsHeroSpeedUp(false);
                    }
                }
                if(config.SkillType == (uint)SkillType.CloneAttackType) {
                    StopCloneAttack();
                }
                if(config.SkillType == (uint)SkillType.IncreaseTapDamageType) {
                    BSingleton<PlayerData>.Instance.UpdateTapDamage();
                }
            }
        }

        if (durationTime > 0)
        {
            // While skill 904 is active, the clone effect is re-added if its container has no
            // children.
            if (skillId == 904 && Ngui_Effect.transform.FindChild("CloneAttackEffect").childCount == 0) {
                Ngui_Effect.AddCloneAttackEffect();
            }
        }
    }

	/// <summary>
	/// Returns the value of the first active skill of the given type, or 0 when there is none.
	/// </summary>
	public float GetSkillEffectByType(uint skillType) {
		foreach (uint skillId in usedSkills) {
			SkillData data = GetSkillById(skillId);
			if (data != null) {
				ActiveSkillConfig itemConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(data.SkillId);
				if (itemConfig.SkillType == skillType) {
					return data.SkillAddValue;
				}
			} 

		}
        return 0.0f;
	}


    public void CloneAttack(uint skillId) {
        if (shutdonw) {
            return;
        }
		ActiveSkillConfig itemConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(skillId);
		// maxCloneTime is overwritten from the constant on every call.
		maxCloneTime = (int)Const.GetConstf (Const.CloneAttackTime);
		float attackNum = 1;
		float attackInterval = 0;
		// When BaseValue is above maxCloneTime, the timer ticks maxCloneTime times a second and
		// each hit carries BaseValue / maxCloneTime. With 10 and 25, it ticks every 0.1 and passes
		// 2.5. Otherwise, with BaseValue 4, it ticks every 0.25 and passes 1.
		if(itemConfig.BaseValue > maxCloneTime) {
			attackNum = itemConfig.BaseValue / maxCloneTime;
			attackInterval = 1.0f / maxCloneTime;
		} else {
			attackInterval = 1.0f / itemConfig.BaseValue;
		}
		
		// A new handle is stored so that StopCloneAttack can cancel this timer.
		cloneTimer = new vp_Timer.Handle();
		vp_Timer.In(attackInterval, Attack, attackNum, -1, cloneTimer);
        if (Ngui_Effect) {
            Ngui_Effect.AddCloneAttackEffect();
        }
    }

	int maxCloneTime = 10;
	public void Attack(object arg) {
        // The timer passes attackNum boxed as a float, so the unboxing cast must stay float.
        float damageNum = (float)arg;
		BSingleton<PlayerStage>.Instance.MonsterHitedByClone(damageNum);
	}

    public void StopCloneAttack() {
        // The timer is left alone when no clone attack was ever started.
        if (cloneTimer != null) {
            cloneTimer.CancelAll();
        }
        if (Ngui_Effect) {
            Ngui_Effect.RemoveCloneAttackEffect();
        }
    }

    /// <summary>
    /// 玩家技能数据重置
    /// </summary>
    void PlayerUsedSkillResetting() {
        // Clears every active skill and stops any running clone attack.
        usedSkills.Clear();
        StopCloneAttack();
    }



}
