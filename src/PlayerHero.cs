/*
 * Keeps the player's owned heroes and weapons and derives the totals that other game systems read
 * from them. Buying and leveling heroes spend PlayerData gold, then ask PlayerData to recompute
 * tap damage and the UI to refresh. Skill bonuses are summed by walking each hero's unlocked skill
 * ids and matching them against that hero's skill config group by skill type. Hero death rolls a
 * chance built from constants and artifacts, is blocked while the fairy GuardianShield skill runs,
 * and starts a relive timer. Weapon points raise random weapons below the level cap, and the
 * lowest weapon level, cached in WeaponLevel, sets a damage bonus.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Xml.XPath;
using W3b.Sine;
using LitJson;
#pragma warning disable 1591

public class PlayerHero : BSingleton<PlayerHero> {

    public NGUI_Main Ngui_Main;
    /// <summary>
    /// Counts heroes the player could afford; raised by updateLightHeroNum and reset by HeroInit.
    /// </summary>
    int lightHeroNum;
    List<HeroData> heroList = new List<HeroData>();
    public void Init()
    {
        Ngui_Main = BSingleton<PlayerData>.Instance.Ngui_Main;
    }
    public int LightHeroNum
    {
        get { return lightHeroNum; }
        set { lightHeroNum = value; }
    }
    public List<HeroData> HeroList
    {
        get { return heroList; }
        set { heroList = value; }
    }
    BigNum heroDps = 0;
    /// <summary>
    /// Both properties recompute on every read, and every read also adds to the HeroDPS achievement
    /// statistic.
    /// </summary>
    public BigNum HeroDps
    {
        get
        {
            return GetAllHeroDamage();
        }
    }
	
	public BigNum AllHeroDamage
    {
        get
        {
            return GetAllHeroDamage();
        }
    }
    /// <summary>
    /// Multiplier on total hero damage: 1 by default and 100 after AllHeroPN; no code here sets it
    /// back.
    /// </summary>
    public BigNum heroAdds = 1;



    public void AllHeroPN()
    {
        heroAdds = 100;
    }

    /// <summary>
    /// Sums each hero's HeroDamage, reports the unmultiplied sum to achievements, then applies
    /// heroAdds. Example: heroes at 200 and 300 give 500, or 50000 after AllHeroPN.
    /// </summary>
    BigNum GetAllHeroDamage()
    {
        BigNum heroDps = 0;
		int heroCount=HeroList.Count;
		HeroData heroData;
		for(int i=0;i<heroCount;i++)
		{
			heroData=HeroList[i];
            heroDps += heroData.HeroDamage;
		}
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.HeroDPS, heroDps);
        return heroDps * heroAdds;
    }

    public int AllHeroLevel
    {
        get
        {
            return GetAllHeroLevel();
        }
    }

    int GetAllHeroLevel()
    {
        int allHeroLevel = 0;
        foreach (HeroData heroData in HeroList)
        {
            allHeroLevel += heroData.HeroLevel;
        }
        return allHeroLevel;
    }

    /// <summary>
    /// A hero counts as dead while its ReliveTime is above zero.
    /// </summary>
    public bool IsHaveHeroDead()
    {
        foreach (HeroData heroData in HeroList)
        {
            if (heroData.ReliveTime > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void addHero(HeroData hero)
    {
        heroList.Add(hero);
        if (Ngui_Main)
        {
            Ngui_Main.AddHero(hero);
        }
    }

    /// <summary>
    /// The cost is taken at the hero's current level before the level changes. Gold is not checked
    /// here, so callers must ensure the player can afford it.
    /// </summary>
    public void HeroLevelUp(HeroData heroData, uint level = 1)
    {
        BigNum goldLeft = BSingleton<PlayerData>.Instance.PlayerGold - heroData.GetLevelUpCostByLevel(level);
        heroData.AddHeroDamage((int)level);
        heroData.HeroLevel += (int)level;
        heroData.CheckHaveUnlockSkill();
        BSingleton<PlayerData>.Instance.PlayerGold = goldLeft;
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.HeroLevelUp, 1);
        BSingleton<PlayerData>.Instance.UpdateTapDamage();
    }

    /// <summary>
    /// The new hero starts at level 1 with its configured DPS; the cost is deducted without a
    /// balance check, then the UI refreshes and tap damage is recomputed.
    /// </summary>
    public void HeroBuy(uint heroId)
    {
        HeroConfig heroConfig = BSingleton<HeroConfigMgr>.Instance.GetConfig(heroId);
        HeroData heroData = new HeroData();
        heroData.HeroId = heroId;
        heroData.HeroLevel = 1;
        heroData.HeroDamage = BigMathTool.StringToBigNum(heroConfig.InitDPS);
        addHero(heroData);

        BSingleton<PlayerData>.Instance.PlayerGold -= BigMathTool.StringToBigNum(heroConfig.InitCostGold);

        if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
        {
            BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateHeroDamage();
        }

        if (BSingleton<PlayerData>.Instance.Ngui_Main)
        {
            BSingleton<PlayerData>.Instance.Ngui_Main.UpdateHeroDps();
        }

        BSingleton<PlayerData>.Instance.UpdateTapDamage();
    }

    public void HeroSkillUnlock(HeroData heroData, uint skillId)
    {
        List<HeroSkillConfig> list = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(heroData.HeroId);
        // The next skill is chosen by position: the config whose index equals the number of skills
        // already unlocked, so skills unlock in group order.
        HeroSkillConfig skillConfig = list[heroData.heroSkills.Count];
        if (skillConfig == null) { return; }
        // Skill type 10 refreshes the hero's skills instead of adding one, and skips the tap
        // damage recompute.
        if (skillConfig.SkillType == 10u)
        {
            heroData.RefreshHeroSkillsNew();
            BSingleton<PlayerData>.Instance.PlayerGold -= BigMathTool.StringToBigNum(skillConfig.UnlockCost);
        }
        else
        {
            heroData.AddHeroSkills(skillConfig.SkillId);
            BSingleton<PlayerData>.Instance.PlayerGold -= BigMathTool.StringToBigNum(skillConfig.UnlockCost);
            BSingleton<PlayerData>.Instance.UpdateTapDamage();
        }
        BSingleton<PlayerData>.Instance.Ngui_Main.UpdateHeroDps();
        BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateHeroDamage();
        
    }

    public void testHero()
    {
        for (int i = 1; i <= 30; i++)
        {
        }
    }

    /// <summary>
    /// Scans configs from the current count to the end of the table and adds one for every config
    /// whose cost the current gold covers, without stopping at an unaffordable one. Example: count
    /// 2, costs 100, 500 and 50, gold 120 gives 4.
    /// </summary>
    public void updateLightHeroNum()
    {
        if (LightHeroNum >= BSingleton<HeroConfigMgr>.Instance.ItemTable.Count) { return; }
        var LightHeroNum_temp = LightHeroNum;
        for (int i = LightHeroNum; i < BSingleton<HeroConfigMgr>.Instance.ItemTable.Count; i++)
        {
            HeroConfig tempCfg = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[i];
            if (BSingleton<PlayerData>.Instance.PlayerGold >= tempCfg.InitCostGold)
            {
                LightHeroNum += 1;
            }
        }
        if (LightHeroNum > LightHeroNum_temp && BSingleton<PlayerData>.Instance.Ngui_playerInfo)
        {
            BSingleton<PlayerData>.Instance.Ngui_playerInfo.IsHaveNewHero(true);
        }
    }
    /// <summary>
    /// Checks the first min(LightHeroNum+1, table size) slots and assumes hero id i+1 matches the
    /// config at index i. The first loop sets the global new-hero flag: an affordable unowned hero
    /// sets it true and stops, and an unaffordable one sets it false. The second loop flags each
    /// slot. Reaching index 30 returns from the whole method.
    /// </summary>
    public void CheakNewHero()
    {
        var _count = Mathf.Min(LightHeroNum + 1, BSingleton<HeroConfigMgr>.Instance.ItemTable.Count);
        for (int i = 0; i < _count; i++)
        {
            if (i == 30) { return; }
            HeroData heroDatea = PlayerHero.Instance.GetHeroDataById((uint)(i + 1));
            HeroConfig tempCfg = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[i];
            if (heroDatea == null)
            {
                if (BSingleton<PlayerData>.Instance.PlayerGold > tempCfg.InitCostGold)
                {
                    if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
                    {
                        BSingleton<PlayerData>.Instance.Ngui_playerInfo.IsHaveNewHero(true);
                        break;
                    }
                }
                else
                {
                    if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
                    {
                        BSingleton<PlayerData>.Instance.Ngui_playerInfo.IsHaveNewHero(false);
                    }
                }
            }
        }




        for (int i = 0; i < _count; i++)
        {
            if (i == 30) { return; }
            HeroData heroDatea = PlayerHero.Instance.GetHeroDataById((uint)(i + 1));
            HeroConfig tempCfg = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[i];
            if (heroDatea == null)
            {
                if (BSingleton<PlayerData>.Instance.PlayerGold > tempCfg.InitCostGold)
                {
                    if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
                    {
                        BSingleton<PlayerData>.Instance.Ngui_playerInfo.newhero_in_i(i, true);

                    }
                }
                else
                {
                    if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
                    {
                        BSingleton<PlayerData>.Instance.Ngui_playerInfo.newhero_in_i(i, false);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Linear search; returns null when the hero is not owned.
    /// </summary>
    public HeroData GetHeroDataById(uint heroId)
    {
        foreach (HeroData heroData in HeroList)
        {
            if (heroData.HeroId == heroId)
            {
                return heroData;
            }
        }
        return null;
    }

    /// <summary>
    /// An active GuardianShield diamond skill prevents every death; otherwise the chance from
    /// HeroDeadChance is rolled.
    /// </summary>
    public bool IsHeroDead()
    {
        if (BSingleton<PlayerFairy>.Instance.IsUsedSkillByType(FairyType.GuardianShield))
        {
            return false;
        }
        if (Utils.IsProbability(HeroDeadChance()))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Uses the Max constant on big stages and the Min constant otherwise, scaled by an artifact
    /// effect. Example: 0.1 × (1 + 0.5) = 0.15.
    /// </summary>
    float HeroDeadChance()
    {
        float v = 0;
        if (BSingleton<PlayerStage>.Instance.IsBigStage())
        {
            v = Const.GetConstf(Const.HeroDeadProbabilityMax);
        }
        else
        {
            v = Const.GetConstf(Const.HeroDeadProbabilityMin);
        }
        float debuffe = BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(28u);
        return v * (1 + debuffe);
    }

    /// <summary>
    /// Time = (random 1..5 + ceil((CurGate - start gate)/10)) × base, capped at the max, then
    /// scaled by an artifact effect and floored. Example: base 60, roll 3, gate 25, start gate 5
    /// give (3+2)×60 = 300, and an effect of -0.2 gives 240.
    /// </summary>
    int HeroDeadTime()
    {
        int time = Const.GetConstInt(Const.HeroDeadTime);
        int randomCount = UnityEngine.Random.Range(1, 6);
        int gateCount = Mathf.CeilToInt((BSingleton<PlayerStage>.Instance.CurGate - Const.GetConstInt(Const.HeroStartDeadGate)) / 10f);
        time = (randomCount + gateCount) * time;
        time = Mathf.Min(time, Const.GetConstInt(Const.HeroMaxDeadTime));
        float defucTime = BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(23u);
        return Mathf.FloorToInt(time * (1 + defucTime));
    }

    /// <summary>
    /// Any hero can be picked, including one already dead, and DeadHero then does nothing.
    /// </summary>
    public void RandomDeadHero()
    {
        if (HeroList.Count < 1) { return; }

        var _random = UnityEngine.Random.Range(0, HeroList.Count);
        HeroData _heroData = HeroList[_random];
        DeadHero(_heroData);
    }

    void DeadHero(HeroData heroData)
    {
        if (heroData == null)
        {
            return;
        }
        if (heroData.ReliveTime > 0)
        {
            return;
        }
        // The relive time must be set before the timer starts, which counts it down.
        heroData.ReliveTime = HeroDeadTime();
        heroData.StartReliveTimer();
        Ngui_Main.HeroDie(heroData);
    }

    public void HeroInit()
    {
        // Clears heroes and the affordable count, while the weapon list is left as it is.
        HeroList = new List<HeroData>();
        LightHeroNum = 0;
        if (Ngui_Main)
        {
            Ngui_Main.RemoveAllHero();
            Ngui_Main.UpdateHeroDps();
        }
    }

    public int HeroReliveCost(uint Id)
    {
        HeroData heroData = GetHeroDataById(Id);
        // Cost = ceil(ReliveTime × base cost / 3600). Example: 1800 s left at base 10 costs 5. The
        // id must belong to an owned hero.
        return Mathf.CeilToInt(heroData.ReliveTime * Const.GetConstInt(Const.HeroReliveBaseCost) / 3600f);
    }

	/// <summary>
	/// Each of these properties sums the hero skill bonus for one fixed skill type number,
	/// recomputed on every read.
	/// </summary>
	public float AllDamageAdd
	{
        get { return GetAllHeroAddBySkillType(9); }
	}
	
	public float TapDamageAdd
	{
		get{return GetAllHeroAddBySkillType(2);}
	}
	
	
	public float DpsToDamageAdd
	{
        get { return GetAllHeroAddBySkillType(3); }
	}
	
	public float CritDamageAdd
	{
        get { return GetAllHeroAddBySkillType(4); }
	}
	
	public float CritRateAdd
	{
        get { return GetAllHeroAddBySkillType(5); }
	}
	
	public float ToBossDamageAdd
	{
        get { return GetAllHeroAddBySkillType(6); }
	}
	
	public float GoldAdd
	{
        get { return GetAllHeroAddBySkillType(7); }
	}

    public float ChestGoldAdd
	{
        get { return GetAllHeroAddBySkillType(8); }
	}

  /// <summary>
  /// Adds up every hero's bonus for the type, skipping heroes with no matching skills.
  /// </summary>
  float GetAllHeroAddBySkillType(int skillType)
  {
      float v = 0;
	  
	  int heroCount=HeroList.Count;
	  List<uint> skills;
	  HeroData data;
		for(int i=0;i<heroCount;i++)
		{
			data=HeroList[i];
			skills=data.heroSkills;
			v+=GetHeroSkillAddByType(skillType,data.HeroId,skills);
		}
        return v;
  }


  public  float GetHeroSkillAddByType(int skillType, uint heroId, List<uint> list)
  {
      float v = 0;
	  int count=list.Count;
	  uint skillId;
	  for(int i=0;i<count;i++)
	  {
		  skillId=list[i];
		  v+=GetHeroSkillBaseAddById(skillId, heroId,skillType);
	  }
      return v;
  }



  /// <summary>
  /// Returns the Addition of the config in the hero's group that matches both id and type; an
  /// unlocked skill of another type contributes 0.
  /// </summary>
  float GetHeroSkillBaseAddById(uint skillId, uint heroId, int skillType)
  {
      List<HeroSkillConfig> heroSkillConfigList = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(heroId);
	  
	  HeroSkillConfig tempConfig;
	  int skillConfigCount=heroSkillConfigList.Count;
	  
	  for(int i=0;i<skillConfigCount;i++)
	  {
		  tempConfig=heroSkillConfigList[i];
		  
		  if(tempConfig.SkillId==skillId && tempConfig.SkillType==skillType)
		  {
		  	return tempConfig.Addition;
		  }
	  }
	  
      return 0;
  }



  /// <summary>
  /// Created lazily with one level-0 WeaponData per weapon config.
  /// </summary>
  List<WeaponData> heroWeaponList;
  public List<WeaponData> HeroWeaponList
  {
      get { 
          if(heroWeaponList == null)
          {
              heroWeaponList = GetInitWeaponList();
          }
          return heroWeaponList; 
      }
      set { heroWeaponList = value; }
  }
  List<WeaponData> GetInitWeaponList()
  {
      List<WeaponData> list = new List<WeaponData>();
      foreach (WeaponConfig weaponConfig in BSingleton<WeaponConfigMgr>.Instance.ItemTable.Values)
      {
          WeaponData weaponData = new WeaponData(weaponConfig.WeaponId, weaponConfig.HeroId, 0);
          list.Add(weaponData);
      }
      return list;
  }

  public void HeroWeaponUpgrade(uint weaponPoint)
  {
      List<WeaponData> list = GetCanUpgradeWeapons();
      // Each point upgrades a random weapon by one level. A weapon leaves the candidates when it
      // reaches WeaponMaxLevel, and points left once none remain are not used.
      for (int i = 0; i < weaponPoint && list.Count > 0; i++)
      {
          int index = UnityEngine.Random.Range(0, list.Count);
          WeaponData weaponData = list[index];
          weaponData.WeaponUpgrade(1);
          if (weaponData.Level >= Const.GetConstInt(Const.WeaponMaxLevel))
          {
              list.RemoveAt(index);
          }
      }
  }

  List<WeaponData> GetCanUpgradeWeapons()
  {
      List<WeaponData> list = new List<WeaponData>();
      foreach (WeaponData weaponData in HeroWeaponList)
      {
          if(weaponData.Level < Const.GetConstInt(Const.WeaponMaxLevel))
          {
              list.Add(weaponData);
          }
      }
      return list;
  }
  /// <summary>
  /// 获得已激活的武器数量
  /// </summary>
  public int GetWeaponActivationNum()
  {
      int num = 0;
      foreach (WeaponData data in HeroWeaponList)
      {
          if (data.Level > 0) num += 1;
      }
      return num;
  }

  public int GetAllWeaponMinLevel()
  {
      // int.MaxValue acts as a sentinel, so an empty weapon list yields 0.
      int minLevel = int.MaxValue;
      foreach (WeaponData weaponData in HeroWeaponList)
      {
          if(minLevel > weaponData.Level)
          {
              minLevel = weaponData.Level;
          }
      }
      return minLevel == int.MaxValue ? 0 : minLevel;
  }


  /// <summary>
  /// -1 means not yet computed; upgrades do not refresh it, so UpdateAllWeaponLevel must run after
  /// them.
  /// </summary>
  int weaponLevel = -1;
  public int WeaponLevel
  {
      get {
          if(weaponLevel == -1)
          {
              weaponLevel = GetAllWeaponMinLevel();
          }
          return weaponLevel;
      }
      set { weaponLevel = value; }
  }

  public void UpdateAllWeaponLevel()
  {
      WeaponLevel = GetAllWeaponMinLevel();
  }

  /// <summary>
  /// Example: a minimum level of 3 with a constant of 0.05 gives 0.15.
  /// </summary>
  public float AllWeaponDamageAdd()
  {
      return WeaponLevel * Const.GetConstf(Const.WeaponDamageAdd);
  }

  /// <summary>
  /// Returns the bonus of the first weapon tied to the hero, or 0 when none is.
  /// </summary>
  public float GetWeaponDamageAddByHeroId(uint heroId)
  {
	  int heroWeaponListCount=HeroWeaponList.Count;
	  WeaponData tempData;
      for (int i = 0; i < heroWeaponListCount; i++)
      {
		  tempData=HeroWeaponList[i];
          if (tempData.HeroId == heroId)
          {
              return tempData.HeroDamageAdd;
          }
      }
      return 0;
  }
}
