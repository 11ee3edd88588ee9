/*
 * Tracks which artifacts the player owns and keeps their combined damage bonus, ArtifactDamageAdd,
 * in step with that list. Buying, levelling and exchanging each change the list or an artifact's
 * level, then recompute the total and push the change into PlayerData's RedHeart, tap damage and
 * UI panels. GetArtifactEffectByType is how other systems read one bonus type from the owned
 * artifacts. After ArtifactList is replaced, call Init so the total matches the new list.
 */
using UnityEngine;
using System.Collections.Generic;
using W3b.Sine;
public class PlayerArtifact : BSingleton<PlayerArtifact> {
	//玩家拥有的神器列表
	List<ArtifactData> artifactList = new List<ArtifactData>();
	//玩家总点击面板加成
	BigNum damageAdd = 0;
    
	
    /// <summary>
    /// Does nothing. Init computes the starting total.
    /// </summary>
    public PlayerArtifact() {
    }
    
    
    /// <summary>
    /// Recomputes the total from whatever list is currently assigned. Call it after loading or
    /// replacing ArtifactList, because the setter does not recompute.
    /// </summary>
    public void Init() {
        UpdateArtifactDamageAdd();
    }

	/// <summary>
	/// 神器列表
	/// </summary>
	/// <value>The artifact list.</value>
	public List<ArtifactData> ArtifactList {
		get {
			return artifactList;
		}
		set {
			artifactList = value;
		}
	}

	/// <summary>
	/// 神器总加成
	/// </summary>
	/// <value>The artifact damage add.</value>
	public BigNum ArtifactDamageAdd {
		get {
			return damageAdd;
		}
		set {
			damageAdd = value;
		}
	}

	/// <summary>
	/// 已购买神器升级
	/// </summary>
	/// <param name="artifactData">Artifact data.</param>
	public void ArtifactLevelUp(ArtifactData artifactData) {
		// TotalCost accumulates every RedHeart spent on this artifact, so ArtifactExchange can
		// refund the full amount later.
		artifactData.TotalCost += artifactData.LevelUpCost;
		BSingleton<PlayerData>.Instance.RedHeart -= artifactData.LevelUpCost;
		artifactData.ArtifactLevel += 1;
		// The bonus must be recomputed before UpdateTapDamage so that the new tap damage reads the
		// raised level.
		UpdateArtifactDamageAdd();
		BSingleton<PlayerData>.Instance.UpdateTapDamage();
		if (BSingleton<PlayerData>.Instance.Ngui_playerInfo) {
			BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateArtifactItems();
			BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateArtifactInfo();
		}
	}

	/// <summary>
	/// 购买神器
	/// </summary>
	public void ArtifactBuy() {
        // Stops once every configured artifact is owned.
        if (ArtifactList.Count >= BSingleton<ArtifactConfigMgr>.Instance.ItemTable.Count)
            return;
        uint artifactId = this.RandomArtifactBuyId();
        if (artifactId == 0)
            return;
            ArtifactConfig config = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(artifactId);
			// The unlock price depends on how many artifacts are owned, not on which one is drawn.
			// With 2 owned, the price comes from unlock config 3.
			ArtifactUnlockConfig unlockCost = BSingleton<ArtifactUnlockConfigMgr>.Instance.GetConfig((uint)(ArtifactList.Count + 1));
			if (BSingleton<PlayerData>.Instance.RedHeart < unlockCost.Cost) {
				return;
			}
        BSingleton<PlayerData>.Instance.Ngui_Effect.BuyArtifactEffect(artifactId);
			ArtifactData artifactData = new ArtifactData();
			artifactData.ArtifactId = config.ArtifactId;
			artifactData.ArtifactLevel = 1;
			// The unlock price is recorded in TotalCost, so an exchange refunds it.
			artifactData.TotalCost += unlockCost.Cost;
			ArtifactList.Add(artifactData);
			UpdateArtifactDamageAdd();
			// This goes through the RedHeart setter, which also refreshes the artifact info panel.
			BSingleton<PlayerData>.Instance.RedHeart -= unlockCost.Cost;
			if (BSingleton<PlayerData>.Instance.Ngui_playerInfo) {
				BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateArtifactItems();
			}
			BSingleton<PlayerData>.Instance.UpdateTapDamage();
			BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.OwnArtifacts, ArtifactList.Count);
    }

    /// <summary>
    /// Picks a random configured artifact that the player does not own yet, or returns 0 if none is
    /// left.
    /// </summary>
    private uint RandomArtifactBuyId() {
        var buylist = new List<uint>();
        foreach (var configItem in BSingleton<ArtifactConfigMgr>.Instance.ItemTable.Values) {
           if(GetArtifactDataById(configItem.ArtifactId) == null) {
                buylist.Add(configItem.ArtifactId);
            }
        }
        if (buylist.Count == 0) {
            return 0;
        }

        // Random.Range with int arguments excludes the upper bound. With 3 candidates it yields 1
        // to 3, and index - 1 gives 0 to 2.
        int index = Random.Range(1, buylist.Count + 1);
        
        return buylist[index - 1];
    }

	/// <summary>
	/// 刷新神器总加成
	/// </summary>
	public void UpdateArtifactDamageAdd() {
		// An empty list gives 0.
		BigNum sum = 0;
		for (int i = 0; i < ArtifactList.Count; i++) {
			ArtifactData artifactData = ArtifactList[i];
			sum += artifactData.DamageAdd;
		}
		ArtifactDamageAdd = sum;
	}

	/// <summary>
	/// 获取神器效果
	/// </summary>
	/// <returns>The artifact effect by type.</returns>
	/// <param name="artifactType">Artifact type.</param>
	public float GetArtifactEffectByType(uint artifactType) {
		for (int i = 0; i < ArtifactList.Count; i++) {
			ArtifactData artifactData = ArtifactList[i];
			ArtifactConfig config = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(artifactData.ArtifactId);
			if (config.BonusType == artifactType) {
				return artifactData.EffectAdd;
			}
		}
		return 0;
	}

	/// <summary>
	/// 获取玩家神器解锁序列
	/// </summary>
	/// <returns>神器解锁序列(-1：未获得)</returns>
	/// <param name="artifactId">Artifact identifier.</param>
	public int GetArtifactRankById(uint artifactId) {
		int index = 0;
		foreach (ArtifactData data in ArtifactList) {
			if (data.ArtifactId == artifactId) {
				// The rank is 1-based. The third artifact bought returns 3.
				return index + 1;
			}
			index += 1;
		}
		return -1;
	}

    
	/// <summary>
	/// 获取玩家拥有神器信息
	/// </summary>
	/// <returns>The artifact data by identifier.</returns>
	/// <param name="artifactId">Artifact identifier.</param>
	public ArtifactData GetArtifactDataById(uint artifactId) {
		foreach (ArtifactData data in ArtifactList) {
			if (data.ArtifactId == artifactId) {
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// 获取神器兑换所需水晶
	/// </summary>
	/// <returns>水晶(0 = 无法兑换)</returns>
	/// <param name="artifactData">Artifact data.</param>
	public int GetExchangeDiamondCost(ArtifactData artifactData) {
        // Returns 0 when no artifact is owned.
        int diamond = 0;
        if (ArtifactList.Count == 0) {
            return diamond;
        }
		// TotalCost already holds the unlock price. It is turned into a float through BigMathTool's
		// two-decimal string form.
		float totalCost = float.Parse(BigMathTool.GetPointValue(artifactData.TotalCost, 2));
		float log = Mathf.Log10(totalCost);
		// This is M raised to log10(TotalCost), where M is the exchange multiple, plus 35. With
		// TotalCost 1000, log is 3 and the result is M^3 + 35.
		diamond = (int)Mathf.Pow(Const.GetConstf(Const.ArtifactExchange_Multiple), log) + 35;
		return diamond;
	}

	/// <summary>
	/// 兑换神器
	/// </summary>
	/// <param name="artifactData">Artifact data.</param>
	/// <param name="cost">Cost.</param>
	public void ArtifactExchange(ArtifactData artifactData, int cost) {
		// Refunds everything ever spent on this artifact in RedHeart and charges cost in diamonds
		// through DiamondAdd with a negative amount.
		BSingleton<PlayerData>.Instance.RedHeart += artifactData.TotalCost;
		BSingleton<PlayerData>.Instance.DiamondAdd(-cost);
		ArtifactDamageAdd -= artifactData.DamageAdd;
		ArtifactList.Remove(artifactData);
        UpdateArtifactDamageAdd();
		if (BSingleton<PlayerData>.Instance.Ngui_playerInfo) {
			BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateArtifactItems();
		}
	}
}
