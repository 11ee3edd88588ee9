/*
 * Runs the random fairy rewards and the diamond-bought skills of the player. Init starts a
 * repeating timer that asks the main UI to refresh fairies, and FairyAward draws one fairy
 * weighted by its configured chance and routes it to a temporary skill, a gold drop, a pay panel
 * or an ad tip according to its config. Fairy configs whose Fairy column is "TRUE" form the random
 * pool, while those marked "FALSE" form the diamond skill list used by UseDiamondSkill. Running
 * temporary skill ids live in TempSkills and running diamond skills in DiamondUsedSkills; other
 * classes query them through GetSkillEffectByType and IsUsedSkillByType. Init must run after
 * PlayerData holds its main UI, because that handle is copied only once.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Xml.XPath;
using W3b.Sine;
using System.Runtime.InteropServices;
using LitJson;
#pragma warning disable 1591

public class PlayerFairy : BSingleton<PlayerFairy> {
    List<FairyData> fairyList;
    public bool showAdPlan = false;
    /// <summary>
    /// Copied from PlayerData in Init and null before that; most reward paths check it before use.
    /// </summary>
    public NGUI_Main Ngui_Main;

	/// <summary>
	/// Looked up by name once, when the singleton instance is created; DiamondReward reads a
	/// component from it.
	/// </summary>
	GameObject mainObject=GameObject.Find("Main");
    float fDeltaTime;
    public void Init()
    {
        Ngui_Main = BSingleton<PlayerData>.Instance.Ngui_Main;
        fDeltaTime = Const.GetConstf(Const.FairyRefreshTime);
        // An iteration count of -1 keeps FairyCheck firing every fDeltaTime seconds for as long as
        // the timer lives.
        vp_Timer.In(fDeltaTime, FairyCheck, -1);
    }

    void FairyCheck()
    {
        Ngui_Main.FairyRefresh();
    }

    public void FairyAward()
    {
        FairyData fairyData = CreateRandom();
        if(fairyData == null)
        {
            Log.Debug("None Fairy Random");
            return;
        }
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);

        // A nonzero SkillId means the fairy grants a temporary skill, and its Type is then not
        // examined at all.
        if(fairyConfig.SkillId != 0)
        {
            TempSkill(fairyConfig.SkillId);
        }
        else
        {
            // Parsing ignores case, but Enum.Parse throws if Type names no FairyType member.
            FairyType fairyType = (FairyType)Enum.Parse(typeof(FairyType), fairyConfig.Type, true);
            if (fairyType == FairyType.FairyGold)
            {
                GoldReward(fairyData.FairyId);
            }
            GoSend();
            if (fairyType == FairyType.FairyDiamond)
            {
                DiamondReward();
            }
            if (fairyType == FairyType.FairyDiamondPlus)
            {
                AdDiamondReward(fairyData.FairyId);
            }
            if (fairyType == FairyType.Goldrock)
            {
                TempSkill(fairyConfig.SkillId);
            }
        }
        // Reached by every award that found a fairy, whichever branch handled it.
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.FairyCount, 1);
    }

    /// <summary>
    /// Built lazily on the first read from the fairy config table.
    /// </summary>
    public List<FairyData> FairyList
    {
        get {
            if (fairyList == null)
            {
                InitFairyList();
            }
            return fairyList; 
        }
        set { fairyList = value; }
    }

	public void GoSend()
	{
		Debug.Log("zzzzz");
	}

    void InitFairyList()
    {
        List<FairyData> list = new List<FairyData>();
        foreach (FairyConfig fairyConfig in BSingleton<FairyConfigMgr>.Instance.ItemTable.Values)
        {
            // Exact, case-sensitive string match; any other value leaves the config out of the
            // random pool.
            if (fairyConfig.Fairy == "TRUE")
            {
                list.Add(new FairyData(fairyConfig.PowerUpID, fairyConfig.Type));
            }
        }
        FairyList = list;
    }

    void GoldReward(uint id)
    {
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(id);
        // Worked example: Magnitude 10 and a current monster gold of 50 drop 500 gold.
        BigNum goldReward = fairyConfig.Magnitude * BSingleton<PlayerStage>.Instance.GetCurMonsterGold(BSingleton<PlayerStage>.Instance.CurGate);
        if (Ngui_Main != null)
        {
            Ngui_Main.GoldDrop(goldReward, GoldDropNumType.None);
            Ngui_Main.AddFairyAward(id);
        }
    }

    void DiamondReward()
    {
		mainObject.GetComponent<PayShowCtr>().showPay();
		Debug.Log("showIT");
        
    }

    void AdDiamondReward(uint id)
    {
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(id);
        Debug.Log("AdDiamondReward:" + fairyConfig.Movie);
        // Only the exact spellings "True" and "TRUE" open the tip; other casings do nothing.
        if(fairyConfig.Movie == "True" || fairyConfig.Movie == "TRUE")
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_GGTip>("NGUI_GGTip");
        }
    }

    /// <summary>
    /// Looks up the FairyDiamondPlus entry in DiamondSkillList, the "FALSE" list, not in the random
    /// pool, and returns quietly if none exists.
    /// </summary>
    public void DiamondReward_GG()
    {
        FairyData fairyData = GetFairySkillByType(FairyType.FairyDiamondPlus);
        if (fairyData == null)
        {
            return;
        }
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
        int diamondReward = fairyConfig.Magnitude;
        if (Ngui_Main != null)
        {
            Ngui_Main.AddFairyAward(fairyData.FairyId);
            Ngui_Main.DiamondDrop(diamondReward, GoldDropNumType.None);
        }
    }

    /// <summary>
    /// Holds ids of running temporary skills that act through lookups; fatal attack, hero speed and
    /// clone skills are never stored here.
    /// </summary>
    List<uint> tempSkills = new List<uint>();
    public List<uint> TempSkills
    {
        get { return tempSkills; }
        set { tempSkills = value; }
    }
    /// <summary>
    /// Returns the BaseValue of the first running skill of the given type, or 0, so two running
    /// skills of one type do not stack.
    /// </summary>
    public float GetSkillEffectByType(uint skillType)
    {
        foreach (uint id in TempSkills)
        {
            ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(id);
            if(skillConfig.SkillType == skillType)
            {
                return skillConfig.BaseValue;
            }
        }
        return 0;
    }

    void TempSkill(uint id)
    {
        ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(id);
        // This duplicate guard only covers skills that are stored in TempSkills, so fatal attack,
        // speed and clone skills can trigger again while active.
        if (TempSkills.IndexOf(id) != -1)
        {
            return;
        }
        if(skillConfig.SkillType == (uint)SkillType.FatalAttackType)
        {
            BSingleton<PlayerStage>.Instance.FairyFatalAttack(id);
        }
        else if(skillConfig.SkillType == (uint)SkillType.HeroAttackSpeedType)
        {
            if (Ngui_Main)
            {
                Ngui_Main.IsHeroSpeedUp(true);
            }
        }
        else if (skillConfig.SkillType == (uint)SkillType.CloneAttackType)
        {
            BSingleton<PlayerData>.Instance.CloneAttack(id);
        }
        else
        {
            // Added before tap damage is recomputed, so the recomputation already sees the new
            // skill.
            TempSkills.Add(skillConfig.SkillId);
            if (skillConfig.SkillType == (uint)SkillType.IncreaseTapDamageType)
            {
                BSingleton<PlayerData>.Instance.UpdateTapDamage();
            }
        }
        if (Ngui_Main != null)
        {
            Ngui_Main.UseFairySkill(id);
        }

    }

    public void TempSkillCancel(uint id)
    {
        // Removed first so the tap damage recomputation below no longer counts it; removing an
        // absent id does nothing.
        TempSkills.Remove(id);
        ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(id);
        if (skillConfig.SkillType == (uint)SkillType.HeroAttackSpeedType)
        {
            if (Ngui_Main)
            {
                Ngui_Main.IsHeroSpeedUp(false);
            }
        }
        else if (skillConfig.SkillType == (uint)SkillType.CloneAttackType)
        {
            BSingleton<PlayerData>.Instance.StopCloneAttack();
        }
        else if (skillConfig.SkillType == (uint)SkillType.IncreaseTapDamageType)
        {
            BSingleton<PlayerData>.Instance.UpdateTapDamage();
        }
    }

    /// <summary>
    /// Weighted draw over fairies with a positive Chance, with each weight scaled by 100 and
    /// truncated to int. Example: chances 0.5 and 1.5 give weights 50 and 150 and a total of 2.0,
    /// so index is drawn in 1..200; index 30 picks the first fairy, while index 120 passes it
    /// (120-50=70) and picks the second.
    /// </summary>
    FairyData CreateRandom()
    {
        float priRate = 0;
        List<int> priList = new List<int>();
        List<FairyData> CreateList = new List<FairyData>();
        foreach (FairyData fairyData in FairyList)
        {
            FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
            if (fairyConfig.Chance > 0)
            {
                priRate += fairyConfig.Chance;
                priList.Add((int)(fairyConfig.Chance * 100));
                CreateList.Add(fairyData);
            }
        }
       // Integer Range excludes its upper bound, hence the +1 so the total itself can be drawn.
       int index = UnityEngine.Random.Range(1, (int)(priRate * 100) + 1);
       for (int i = 0; i < priList.Count; i++)
       {
           if (index <= priList[i]) return CreateList[i];
           index -= priList[i];
       }
       // Reached when float rounding makes the scaled total exceed the sum of truncated weights.
       return CreateList[CreateList.Count - 1];
    }

    /// <summary>
    /// Ids of diamond skills currently running; the list is created on first read.
    /// </summary>
    List<uint> diamondUsedSkills;
    public List<uint> DiamondUsedSkills
    {
        get { 
            if(diamondUsedSkills == null)
            {
                diamondUsedSkills = new List<uint>();
            }
            return diamondUsedSkills; 
        }
        set { diamondUsedSkills = value; }
    }

    /// <summary>
    /// Built lazily from "FALSE" configs; its FairyData objects carry each skill's cooldown and
    /// duration state.
    /// </summary>
    List<FairyData> diamondSkillList;
    public List<FairyData> DiamondSkillList
    {
        get { 
            if(diamondSkillList == null)
            {
                InitDiamondSkillList();
            }
            return diamondSkillList; 
        }
        set { diamondSkillList = value; }
    }
    /// <summary>
    /// Returns null for ids outside DiamondSkillList; the callers below use the result without a
    /// check, so ids passed in must belong to it.
    /// </summary>
    FairyData GetFairyDataById(uint Id)
    {
        foreach (FairyData fairyData in DiamondSkillList)
        {
            if(fairyData.FairyId == Id)
            {
                return fairyData;
            }
        }
        return null;
    }

    void InitDiamondSkillList()
    {
        List<FairyData> list = new List<FairyData>();
        foreach (FairyConfig fairyConfig in BSingleton<FairyConfigMgr>.Instance.ItemTable.Values)
        {
            if (fairyConfig.Fairy == "FALSE")
            {
                list.Add(new FairyData(fairyConfig.PowerUpID, fairyConfig.Type));
            }
        }
        DiamondSkillList = list;
    }

    public bool IsUsedSkillByType(FairyType type)
    {
        foreach (uint skillId in DiamondUsedSkills)
        {
            FairyConfig item = BSingleton<FairyConfigMgr>.Instance.GetConfig(skillId);
            // Exact, case-sensitive comparison with the enum name, unlike the case-insensitive
            // parse in FairyAward.
            if (item.Type == type.ToString())
            {
                return true;
            }
        }
        return false;
    }

    public FairyData GetFairySkillByType(FairyType type)
    {
        foreach (FairyData fairyData in DiamondSkillList)
        {
            FairyConfig item = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
            if (item.Type == type.ToString())
            {
                return fairyData;
            }
        }
        return null;
    }

    /// <summary>
    /// Order of checks: a skill already running is rejected, then one still cooling down, then the
    /// diamond cost is tested and deducted. BonusCash and HalfMonsterHP act at once and never enter
    /// DiamondUsedSkills or get a cooldown; every other type goes through UsePlayerSkill.
    /// </summary>
    public void UseDiamondSkill(uint id)
    {
        if(DiamondUsedSkills.IndexOf(id) != -1)
        {
            return;
        }
        FairyData fData = GetFairyDataById(id);
        if(fData.CdTime > 0)
        {
            return;
        }
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(id);
        if(Utils.IsEnough(fairyConfig.PurchaseCost,BSingleton<PlayerData>.Instance.PlayerDiamond))
        {
            BSingleton<PlayerData>.Instance.DiamondAdd(-fairyConfig.PurchaseCost);
            if(fairyConfig.Type == FairyType.BonusCash.ToString())
            {
                DiamondToGold(id);
                BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.BonusCash, Vector3.zero, true);
            }
            else if(fairyConfig.Type == FairyType.HalfMonsterHP.ToString())
            {
                BSingleton<PlayerStage>.Instance.MonsterHitedByDiamondSkill();
                BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.HalfMonsterHP, Vector3.zero, true); 
            }
            else
            {
                UsePlayerSkill(id);
            }
            
        }
        else
        {
            Log.Debug("diamond is not Enough");
        }
    }

    void DiamondToGold(uint id)
    {
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(id);
        ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(fairyConfig.SkillId);
        float artifactEffect = 0;
        artifactEffect += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(20);
        // Gold = floor(BaseValue × UpgradeValue^(CurGate-1) × (1 + artifact effect)). Example:
        // BaseValue 100, UpgradeValue 2, gate 3 and an effect of 0.25 give 100 × 4 × 1.25 = 500.
        BigNum goldReward = BigMathTool.Flooring(skillConfig.BaseValue * BigMathTool.PowFloor(skillConfig.UpgradeValue, BSingleton<PlayerStage>.Instance.CurGate - 1) * (1 + artifactEffect));
        if (Ngui_Main != null)
        {
            Ngui_Main.GoldDrop(goldReward, GoldDropNumType.DiamondToGold);
        }
    }

    /// <summary>
    /// Copies cooldown and active time from the skill config onto the FairyData, wires the
    /// callbacks and starts it. Adding the id makes IsUsedSkillByType report the skill and makes
    /// UseDiamondSkill refuse it until SkillDuration removes it.
    /// </summary>
    void UsePlayerSkill(uint fairyId)
    {
        if (DiamondUsedSkills == null)
        {
            DiamondUsedSkills = new List<uint>();
        }
        FairyData fData = GetFairyDataById(fairyId);
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fData.FairyId);
        ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(fairyConfig.SkillId);
        fData.CdTime = skillConfig.CoolDownTime;
        fData.DurationTime = skillConfig.ActiveTime;
        fData.CoolDownCallback = SkillCoolDown;
        fData.DurationCallback = SkillDuration;
        fData.StartSkill();
        DiamondUsedSkills.Add(fairyId);
        if (fData.Type == FairyType.PowerOfHolding.ToString())
        {
            BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.PowerOfHolding,Vector3.zero,true);
        }
        else if (fData.Type == FairyType.GuardianShield.ToString())
        {
            BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.GuardianShield, Vector3.zero, true);
        }


    }

    void SkillCoolDown(uint fairyId)
    {
    }

    void SkillDuration(uint fairyId)
    {
        FairyData fairyData = GetFairyDataById(fairyId);
        // Only a finished duration clears the skill; a callback arriving while time remains does
        // nothing.
        if(fairyData.DurationTime == 0)
        {
            DiamondUsedSkills.Remove(fairyId);
            if(fairyData.Type == FairyType.PowerOfHolding.ToString())
            {
                CancelHoldOnAttack();
            }
        }
    }

    /// <summary>
    /// Runs only while a PowerOfHolding skill is active, then hits the monster repeatedly every
    /// 1/BaseValue seconds; BaseValue 4 gives one hit every 0.25 s.
    /// </summary>
    public void StartHoldOnAttack()
    {
        if (!IsUsedSkillByType(FairyType.PowerOfHolding))
        {
            return;
        }
        FairyData fairyData = GetFairySkillByType(FairyType.PowerOfHolding);
        if(fairyData == null)
        {
            return;
        }
        if (cloneTimer == null)
        {
            cloneTimer = new vp_Timer.Handle();
        }
        FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
        ActiveSkillConfig skillConfig = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(fairyConfig.SkillId);
        BSingleton<PlayerData>.Instance.Ngui_Effect.AddCloneAttackEffect();
        float deltaTime = 1 / skillConfig.BaseValue;
        vp_Timer.In(deltaTime, Attack, -1, cloneTimer);
    }

    /// <summary>
    /// Shared by StartHoldOnAttack and CancelHoldOnAttack so the repeating clone attack can be
    /// stopped later.
    /// </summary>
    vp_Timer.Handle cloneTimer;
    public void Attack()
    {
        BSingleton<PlayerStage>.Instance.MonsterHitedByClone(1);
    }
    public void CancelHoldOnAttack()
    {
        // Cancels only a running timer, so the effect is removed at most once per start.
        if (cloneTimer != null && cloneTimer.Active)
        {
            cloneTimer.Cancel();
            BSingleton<PlayerData>.Instance.Ngui_Effect.RemoveCloneAttackEffect();
        }
    }
}
