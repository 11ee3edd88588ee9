/*
 * Holds one hero's runtime progress: level, learned skills, evolve state, base damage and a revive
 * countdown. Damage and level-up cost are derived on demand from HeroConfigTmpData's BigNum bases,
 * Const multipliers and bonuses gathered from the PlayerHero, PlayerData, PlayerFairy and
 * PlayerArtifact singletons. Changes to level, skills or evolve state need a CheckHaveUnlockSkill
 * call afterwards, which AddHeroSkills and RefreshHeroSkillsNew already make.
 */
using System.Collections.Generic;
using W3b.Sine;
using UnityEngine;

public class HeroData
{
    private int reliveTime = 0;
    public uint HeroId = 0;
    public int HeroLevel = 0;//英雄等级
    private vp_Timer.Handle reliveTimer;
    private float tempReliveTime;
    private BigNum heroDamage = 0;//英雄基础伤害值
    public BigNum heroAdd = 0;
    public List<uint> _heroSkills = new List<uint>();//英雄技能Id

    /// <summary>
    /// Runs while HeroLevel is still 0, so the flag is always false here.
    /// </summary>
    public HeroData()
    {
        this.CheckHaveUnlockSkill();
    }

    public List<uint> heroSkills
    {
        get
        {
            return this._heroSkills;
        }
        set
        {
            this._heroSkills = value;
        }
    }
    //地鼠复活时间
    public int ReliveTime
    {
        get
        {
            return reliveTime;
        }
        set
        {
            this.reliveTime = value;
        }
    }
    //开始复活时间
    public void StartReliveTimer()
    {
        if (this.reliveTimer == null)
        {
            this.reliveTimer = new vp_Timer.Handle();
        }
        // Snapshots ReliveTime as the countdown start, because the tick overwrites ReliveTime each
        // time and subtracts the handle's elapsed Duration from this copy instead.
        this.tempReliveTime = ReliveTime;
        // Ticks begin after one second and keep running until UpdateReliveTime cancels the handle
        // at zero.
        vp_Timer.In(1, this.UpdateReliveTime, -1, this.reliveTimer);
    }

    private void UpdateReliveTime()
    {
        // ReliveTime is truncated to whole seconds, e.g. 7.6 left stores 7, while the info panel,
        // once it exists, gets the float.
        float leftTime = this.tempReliveTime - this.reliveTimer.Duration;
        ReliveTime = (int)leftTime;
        if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
        {
            BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateReliveTimeTxt(this.HeroId, leftTime);
        }

        if (leftTime <= 0)
        {
            this.reliveTimer.CancelAll();
            ReliveTime = 0;
            if (BSingleton<PlayerHero>.Instance.Ngui_Main)
            {
                BSingleton<PlayerHero>.Instance.Ngui_Main.HeroRelive(this);
            }
        }
    }

    /// <summary>
    /// The ID is appended as is, with no duplicate filtering, and the unlock flag is recomputed.
    /// </summary>
    public void AddHeroSkills(uint dwId)
    {
        this._heroSkills.Add(dwId);
        CheckHaveUnlockSkill();
    }

    /// <summary>
    /// 刷新英雄技能
    /// </summary>
    public void RefreshHeroSkillsNew()
    {
        // Evolving drops every learned skill and moves one level up; with IsEvolve set,
        // CheckHaveUnlockSkill then counts skill unlocks from HeroLevel modulo HeroEvolveLevel.
        this._heroSkills.Clear();
        HeroLevel++;
        IsEvolve = true;
        CheckHaveUnlockSkill();
    }

    /// <summary>
    /// 英雄攻击速度加成
    /// </summary>
    public float HeroAttackSpeedAdd
    {
        get
        {
            return BSingleton<PlayerData>.Instance.GetSkillEffectByType((uint)SkillType.HeroAttackSpeedType) + BSingleton<PlayerFairy>.Instance.GetSkillEffectByType((uint)SkillType.HeroAttackSpeedType);
        }
    }

    /// <summary>
    /// 计算英雄升级伤害值
    /// </summary>
    public BigNum HeroDamage
    {
        get
        {
            // Recomputed on every read from the base damage plus ExtraDamageAdd; the setter only
            // replaces the base, same as BaseHeroDamage.
            BigNum extHeroAdd = this.ExtraDamageAdd();
            return BigNumDataMgr.MathActionDamage(LanguageConst.HERO_DPS + "+" + this.HeroId, this.heroDamage, extHeroAdd, false);
        }
        set
        {
            this.heroDamage = value;
        }
    }

    public BigNum BaseHeroDamage
    {
        get
        {
            return this.heroDamage;
        }
        set
        {
            this.heroDamage = value;
        }
    }

    public void AddHeroDamage(int level)
    {
        // Adds the increments for levels HeroLevel through HeroLevel+level-1 without changing
        // HeroLevel, e.g. HeroLevel 5 and level 3 add the steps for 5, 6 and 7; level 0 or less
        // adds nothing but still refreshes the UI.
        for (int i = 0; i < level; i++)
        {
            this.heroDamage += this.GetHeroDamageAddByLevel(i);
        }

        BigNum extHeroAdd = this.ExtraDamageAdd();
        // Same key and inputs as the HeroDamage getter but with true as the last flag; the
        // returned value is discarded here.
        BigNumDataMgr.MathActionDamage(LanguageConst.HERO_DPS + "+" + this.HeroId, this.heroDamage, extHeroAdd, true);
        if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
        {
            BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateHeroDamage();
        }
        if (BSingleton<PlayerData>.Instance.Ngui_Main)
        {
            BSingleton<PlayerData>.Instance.Ngui_Main.UpdateHeroDps();
        }
    }

    /// <summary>
    /// 当前等级+1带来的伤害增量
    /// </summary>
    public BigNum HeroDamageAdd
    {
        get
        {
            return BigNumDataMgr.MathAction(Const.HeroDamage_Multiple + "+" + this.HeroId, HeroConfigTmpData.Get(this.HeroId).InitDPS, this.HeroLevel, Const.GetConst(Const.HeroDamage_Multiple), 1);
        }
    }

    private BigNum GetHeroDamageAddByLevel(int level)
    {
        return BigNumDataMgr.MathAction(Const.HeroDamage_Multiple + "+" + this.HeroId, HeroConfigTmpData.Get(this.HeroId).InitDPS, this.HeroLevel + level, Const.GetConst(Const.HeroDamage_Multiple), 1);
    }

    /// <summary>
    /// 计算额外加成
    /// </summary>
    public BigNum ExtraDamageAdd()
    {
        // Sums five bonus sources: the global bonus, this hero's learned skills, artifacts, all
        // weapons and this hero's own weapons.
        BigNum orgAdd = 0;
        orgAdd += BSingleton<PlayerHero>.Instance.AllDamageAdd;
        orgAdd += BSingleton<PlayerHero>.Instance.GetHeroSkillAddByType(1, this.HeroId, this.heroSkills);
        orgAdd += BSingleton<PlayerArtifact>.Instance.ArtifactDamageAdd;
		orgAdd += BSingleton<PlayerHero>.Instance.AllWeaponDamageAdd();
        orgAdd += BSingleton<PlayerHero>.Instance.GetWeaponDamageAddByHeroId(HeroId);

        // heroAdd is added after GetPointValue and scaled with it, so ChangeIt's 3 contributes 0.3
        // to the result.
        BigNum valueProportionAdd = BigMathTool.GetPointValue(orgAdd, 2) + this.heroAdd;
        valueProportionAdd *= 0.1;
        return valueProportionAdd;
    }

    public void ChangeIt()
    {
        this.heroAdd = 3;
    }
    /// <summary>
    /// 获取当前英雄等级升到当前英雄等级+1时需要的金币
    /// </summary>
    public BigNum LevelUpCost
    {
        get
        {
            return this.GetLevelUpCostByLevel(1);
        }
    }

    public BigNum GetLevelUpCostByLevel(uint level)
    {
        float addPercent = this.levelUpCostAddPercent();
        BigNum totalCost = BigNum.Create();
        BigNum multiPle = Const.GetConst(Const.HeroLevelUp_Multiple);
        BigNum tempCost = BigNumDataMgr.MathAction(Const.HeroLevelUp_Multiple + "+" + this.HeroId, HeroConfigTmpData.Get(this.HeroId).InitCostGold, this.HeroLevel, Const.GetConst(Const.HeroLevelUp_Multiple), 0, addPercent);
        // The first level costs tempCost and each further level multiplies the previous one by
        // HeroLevelUp_Multiple and floors it, e.g. 100 at 1.07 over 3 levels gives 100 + 107 + 114
        // = 321; level 0 returns BigNum.Create() untouched.
        for (int i = 0; i < level; i++)
        {
            if (i == 0)
            {
                totalCost += tempCost;
            }
            else
            {
                tempCost = BigMathTool.Flooring(tempCost * multiPle);
                totalCost += tempCost;
            }
        }

        // Evolved heroes pay ten times the summed cost.
        if (this.IsEvolve)
        {
            return totalCost * 10;
        }
        return totalCost;
    }

    private float levelUpCostAddPercent()
    {
        float addPercent = 0;
        addPercent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(24u);
        return addPercent;
    }

    public static int HeroEvolveLevel
    {
        get
        {
            // -1 marks the value as not yet read; once parsed it is shared by every hero for the
            // rest of the run, and int.Parse throws if the config text is not an integer.
            if (HeroData._HeroEvolveLevel == -1)
            {
                HeroData._HeroEvolveLevel = int.Parse(BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.HeroEvolveLevel).Value);
            }
            return HeroData._HeroEvolveLevel;
        }
    }
    static int _HeroEvolveLevel = -1;

    private bool isEvolve = false;
    public bool IsEvolve
    {
        get
        {
            return this.isEvolve;
        }
        // Setting this does not recompute IsHaveUnlockSkill; call CheckHaveUnlockSkill afterwards.
        set
        {
            this.isEvolve = value;
        }
    }

    private bool _IsHaveUnlockSkill = false;
    public bool IsHaveUnlockSkill
    {
        get
        {
            return this._IsHaveUnlockSkill;
        }
    }
    public void CheckHaveUnlockSkill()
    {
        // The flag is cleared first, so each early return leaves it false unless it was set just
        // before.
        this._IsHaveUnlockSkill = false;

        if (this.HeroLevel == 0)
        {
            return;
        }
        // A hero at or past the evolve level that has not yet evolved counts as having something
        // to unlock.
        if (this.HeroLevel >= HeroData.HeroEvolveLevel && !this.IsEvolve)
        {
            this._IsHaveUnlockSkill = true;
            return;
        }
        List<HeroSkillConfig> groupLst = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(this.HeroId);
        // Skills are taken as learned in group order: entries before index heroSkills.Count count
        // as owned, so only the rest are scanned.
        if (groupLst.Count <= this.heroSkills.Count)
        {
            return;
        }
        for (int i = this.heroSkills.Count; i < groupLst.Count; i++)
        {
            HeroSkillConfig item = groupLst[i];
            // Unlock levels count from the last evolve point, e.g. with HeroEvolveLevel 200 an
            // evolved hero at level 215 unlocks skills needing up to 15.
            if (this.heroSkills.IndexOf(item.SkillId) == -1 && this.HeroLevel % HeroData.HeroEvolveLevel >= item.UnlockLevel)
            {
                this._IsHaveUnlockSkill = true;
            }
        }
    }
}
