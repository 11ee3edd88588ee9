/*
 * Holds one active skill's id, level, unlock state and timers, and derives its numbers from the
 * ActiveSkillConfig row for SkillId. The bonus value grows linearly with level. The level-up cost
 * comes from BigNumDataMgr.MathAction, scaled by an artifact effect. Duration and cooldown scale
 * the config times by artifact percentages that SkillAddNum picks by skill type. Each derived
 * property looks up the config again on every get, so it always follows the current level. The two
 * static-style helpers build display strings.
 */
using UnityEngine;
using W3b.Sine;

/// <summary>
/// 技能数据
/// </summary>
public class SkillData
{
    //技能加成类型
    public enum AddType
    {
        //冷却时间
        Type_CoolDown,
        //持续时间
        Type_Duration,
    }

    //技能ID
    public uint SkillId;
    //技能等级
    public uint SkillLevel;
    //是否解锁
    public bool isUnlock;
    //冷却倒计时
    public float CdTime = 0;
    //持续时间
    public float durationTime = 0;

    /// <summary>
    /// 技能加成
    /// </summary>
    public float SkillAddValue
    {
        // Level 0 and level 1 both return BaseValue, and the guard keeps the uint subtraction from
        // wrapping at level 0. Example: level 3, UpgradeValue 0.5 and BaseValue 2 give 2*0.5+2 =
        // 3.
        get
        {
            ActiveSkillConfig config = ActiveSkillConfigMgr.Instance.GetConfig(SkillId);
            if (SkillLevel > 1)
            {
                return (SkillLevel - 1)*config.UpgradeValue + config.BaseValue;
            }
            else
            {
                return config.BaseValue;
            }
        }
    }


    /// <summary>
    /// 技能升级花费
    /// </summary>
    public BigNum SkillLevelUpCost
    {
        get
        {
            ActiveSkillConfig config = ActiveSkillConfigMgr.Instance.GetConfig(SkillId);
            // Artifact effect 24 scales the cost when it is nonzero; for example, 0.2 makes the
            // cost 1.2 times the base result, floored.
            float artifactAddPercent = PlayerArtifact.Instance.GetArtifactEffectByType(24u); 
            BigNum baseCost = Const.GetConst(Const.PlayerSkillLevelUpBaseCost);
            // The hero level this step corresponds to; for example, SkillLevel 2, LVLSpacing 50
            // and UnlockLevel 10 give 110, which MathAction receives along with the base cost and
            // the multiple constant.
            uint needHeroLevel = SkillLevel*config.LVLSpacing + config.UnlockLevel;
            BigNum cost = BigNumDataMgr.MathAction("SkillData+" + SkillId, baseCost, (int)needHeroLevel, Const.GetConst(Const.PlayerSkillLevelUpCost_Multiple), 0);

            if (artifactAddPercent != 0)
            {
                cost = BigMathTool.Flooring(cost*(1 + artifactAddPercent));
            }

            return cost;
        }
    }

    /// <summary>
    /// 技能持续时间
    /// </summary>
    public int SkillDurationTime
    {
        // Rounds up after scaling; for example, ActiveTime 30 with a 0.25 bonus gives 37.5, which
        // becomes 38.
        get
        {
            ActiveSkillConfig config = ActiveSkillConfigMgr.Instance.GetConfig(SkillId);
            float addPercent = SkillAddNum(AddType.Type_Duration,SkillId);
            return Mathf.CeilToInt(config.ActiveTime * (1 + addPercent));
        }
    }

    /// <summary>
    /// 冷却时间
    /// </summary>
    public int SkillCoolDownTime
    {
        get
        {
            ActiveSkillConfig config = ActiveSkillConfigMgr.Instance.GetConfig(SkillId);
            float addPercent = SkillAddNum(AddType.Type_CoolDown,SkillId);
            // Non-positive bonuses are clamped to 0, so the cooldown never goes below the config's
            // CoolDownTime; for example, -0.2 leaves it unchanged.
            if (addPercent <= 0)
            {
                addPercent = 0;
            }
            return Mathf.CeilToInt(config.CoolDownTime*(1 + addPercent));
        }
    }


    /// <summary>
    /// 计算增幅
    /// </summary>
    public static float SkillAddNum(SkillData.AddType type,uint SkillId)
    {
        // Picks one artifact effect id per skill type, one for cooldown and one for duration.
        // FatalAttackType adds only to cooldown, and any skill type not listed returns 0.
        ActiveSkillConfig config = ActiveSkillConfigMgr.Instance.GetConfig(SkillId);
        float addPercent = 0;

        switch (config.SkillType)
        {
            case (uint)SkillType.CloneAttackType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(6u); 
                }
                else
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(12u);   
                }
                break;
            case (uint)SkillType.CriticalChanceType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(7u);  
                }
                else
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(13u);   
                }
                break;
            case (uint)SkillType.HeroAttackSpeedType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(8u); 
                }
                else
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(14u);  
                }
                break;
            case (uint)SkillType.MonsterGoldType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(9u); 
                }
                else
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(15u);  
                }
                break;
            case (uint)SkillType.IncreaseTapDamageType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(10u); 
                }
                else
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(16u);  
                }
                break;
            case (uint)SkillType.FatalAttackType:
                if (type == AddType.Type_CoolDown)
                {
                    addPercent += PlayerArtifact.Instance.GetArtifactEffectByType(11u);  
                }
                break;
        }

        return addPercent;
    }


    /// <summary>
    /// 技能升级描述
    /// </summary>
    public static string getSkillLevelUpDesc(float UpgradeValue)
    {
        // Values above 1 print as a whole number and others as a percent; for example, 2.7 gives
        // "+2", 0.25 gives "+25%", and exactly 1 gives "+100%".
        if (UpgradeValue > 1)
        {
            return "+" + (uint)UpgradeValue;
        }
        return "+" + (uint)(UpgradeValue*100) + "%";
    }

    /// <summary>
    /// 解锁描述
    /// </summary>
    public string getSkillUnlockDesc(uint UnLockLevel)
    {
        // Chooses among three simplified-Chinese texts: the level-up label once unlocked, the
        // unlock label once the player level reaches UnLockLevel, and otherwise the
        // unlock-at-level text with UnLockLevel passed to LanguageConst.ChangeString.
        if (isUnlock)
        {
            
            return LanguageConfigMgr.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_LEVEL_UP).ChineseSimp;
        }
        else
        {
            if (PlayerData.Instance.PlayerLevel >= UnLockLevel)
            {
                return LanguageConfigMgr.Instance.GetConfig(LanguageConst.UNLOCK).ChineseSimp;
            }
            else
            {
                return LanguageConst.ChangeString(LanguageConfigMgr.Instance.GetConfig(LanguageConst.UNLOCK_AT_LEVEL).ChineseSimp,UnLockLevel.ToString(),string.Empty);
            }
        }
    }
}
