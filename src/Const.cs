/*
 * Names the ConstConfig entries and turns their text into numbers. Each reader fetches the row's
 * raw Value through the ConstConfigMgr singleton and parses it as a BigNum, a float or an int.
 * Parsing uses the invariant culture, so the same config text gives the same number on any
 * machine. The table has to be loaded before the first reader runs, because none of them falls
 * back to a default.
 */
using System.Globalization;
using W3b.Sine;

/// <summary>
/// ConstConfig keys and typed readers of their values. Each key string equals its ConfigId in
/// ConstConfig.txt; ONE_Minute is a plain number, not a key.
/// </summary>
public static class Const
{
    /// <summary>
    /// Seconds in a minute; offline time below this is ignored.
    /// </summary>
    public const int ONE_Minute = 60;

    /// <summary>
    /// The string value of each constant below is what GetValue looks up, not the constant's name.
    /// It must match the ConfigId character for character, including casing as in
    /// RedheartMultipleByHero and spelling as in StatgeChangeCount.
    /// </summary>
    public const string ArtifactDamageAdd = "ArtifactDamageAdd";
    public const string ArtifactExchange_Multiple = "ArtifactExchange_Multiple";
    public const string BossTime = "BossTime";
    public const string CloneAttackTime = "CloneAttackTime";
    public const string CriticalDamage_Multiple_Max = "CriticalDamage_Multiple_Max";
    public const string CriticalDamage_Multiple_Min = "CriticalDamage_Multiple_Min";
    public const string FairyRefreshTime = "FairyRefreshTime";
    public const string FairyStayTime = "FairyStayTime";
    public const string Gold10xChance = "Gold10xChance";
    public const string HeroDamage_Multiple = "HeroDamage_Multiple";
    public const string HeroDeadProbabilityMax = "HeroDeadProbabilityMax";
    public const string HeroDeadProbabilityMin = "HeroDeadProbabilityMin";
    public const string HeroDeadStartTime = "HeroDeadStartTime";
    public const string HeroDeadTime = "HeroDeadTime";
    public const string HeroEvolveLevel = "HeroEvolveLevel";
    public const string HeroLevelUp_Multiple = "HeroLevelUp_Multiple";
    public const string HeroMaxDeadTime = "HeroMaxDeadTime";
    public const string HeroReliveBaseCost = "HeroReliveBaseCost";
    public const string HeroStartDeadGate = "HeroStartDeadGate";
    public const string InitCritical = "InitCritical";
    public const string MaxCritical = "MaxCritical";
    public const string MaxOfflineTime = "MaxOfflineTime";
    public const string MonsterBaseHP = "MonsterBaseHP";
    public const string MonsterGold_MultipleA = "MonsterGold_MultipleA";
    public const string MonsterGold_MultipleB = "MonsterGold_MultipleB";
    public const string MonsterHP_Multiple = "MonsterHP_Multiple";
    public const string MonsterHpChangeGate = "MonsterHpChangeGate";
    public const string Monster_GoldChance = "Monster_GoldChance";
    public const string Monster_GoldChanceMax = "Monster_GoldChanceMax";
    public const string Monster_GoldId = "Monster_GoldId";
    public const string Monster_Gold_Multiple = "Monster_Gold_Multiple";
    public const string PlayerDamage_Multiple = "PlayerDamage_Multiple";
    public const string PlayerFastUpgradeLevel = "PlayerFastUpgradeLevel";
    public const string PlayerIcon = "PlayerIcon";
    public const string PlayerLevelUpCost = "PlayerLevelUpCost";
    public const string PlayerLevelUpCost_Multiple = "PlayerLevelUpCost_Multiple";
    public const string PlayerLevelUpMaxBaseCost = "PlayerLevelUpMaxBaseCost";
    public const string PlayerSkillLevelUpBaseCost = "PlayerSkillLevelUpBaseCost";
    public const string PlayerSkillLevelUpCost_Multiple = "PlayerSkillLevelUpCost_Multiple";
    public const string PrestigeIcon = "PrestigeIcon";
    public const string PrestigeLevel = "PrestigeLevel";
    public const string RedHeartBaseNum = "RedHeartBaseNum";
    public const string RedHeartExchangeAddGate = "RedHeartExchangeAddGate";
    public const string RedHeartExchangeLevelAdd = "RedHeartExchangeLevelAdd";
    public const string RedHeartExchangeStartGate = "RedHeartExchangeStartGate";
    public const string RedHeartGetGateInterval = "RedHeartGetGateInterval";
    public const string RedHeartGetStartGate = "RedHeartGetStartGate";
    public const string RedheartMultipleByHero = "RedheartMultipleByHero";
    public const string StatgeChangeCount = "StatgeChangeCount";
    public const string WeaponDamageAdd = "WeaponDamageAdd";
    public const string WeaponMaxLevel = "WeaponMaxLevel";

    /// <summary>
    /// The value as a big number (plain digits, a decimal point or an uppercase E are accepted).
    /// </summary>
    public static BigNum GetConst(string key)
    {
        // The text goes to BigMathTool without passing through a float first, so digits beyond
        // float precision are not lost on the way in.
        return BigMathTool.StringToBigNum(GetValue(key));
    }

    /// <summary>
    /// A float keeps about seven significant digits, so a stored 123456789 comes back as 123456792.
    /// Use GetConst when every digit counts.
    /// </summary>
    public static float GetConstf(string key)
    {
        // NumberStyles.Float accepts a sign, surrounding whitespace, a decimal point and an
        // exponent, so "1.5" reads 1.5f and "2E3" reads 2000f. A thousands separator such as
        // "1,000" throws FormatException.
        return float.Parse(GetValue(key), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value must be a whole number.
    /// </summary>
    public static int GetConstInt(string key)
    {
        // NumberStyles.Integer allows only a sign and whitespace. "3.0" or "1E2" throws
        // FormatException, and a value beyond the Int32 range throws OverflowException.
        return int.Parse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Raw text of the row.
    /// </summary>
    private static string GetValue(string key)
    {
        // If GetConfig yields null for an unknown key, reading Value throws
        // NullReferenceException. Every reader above then fails at that point.
        return BSingleton<ConstConfigMgr>.Instance.GetConfig(key).Value;
    }
}
