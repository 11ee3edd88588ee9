/// <summary>
/// LanguageConfig string ids (each equals its StringId) and the text helpers. Lv is not an id but
/// the literal level prefix; it must stay 3 characters because level labels are parsed back with
/// Substring(3).
/// </summary>
public static class LanguageConst
{
    /// <summary>
    /// Level labels are built by prefixing this to the number, so "Lv." plus "12" gives "Lv.12",
    /// and Substring(3) turns that back into "12". A prefix of another length, such as "Level "
    /// with 6 characters, would make Substring(3) return "el 12", and parsing that as a number
    /// would fail.
    /// </summary>
    public const string Lv = "Lv.";

    /// <summary>
    /// From here each value is a StringId passed to GetChinese. The ids mix upper-case forms such
    /// as CURRENT with mixed-case ones such as Match_Start. The string, not the constant name, is
    /// looked up, so keep it exactly as the LanguageConfig row has it.
    /// </summary>
    public const string ARTIFACT_EFFECT_DAMAGE = "ARTIFACT_EFFECT_DAMAGE";
    public const string BUY = "BUY";
    public const string BUY_ARTIFACT = "BUY_ARTIFACT";
    public const string CANCEL = "CANCEL";
    public const string COOL_DOWN = "COOL_DOWN";
    public const string CRITICAL_CLICK_CHANCE = "CRITICAL_CLICK_CHANCE";
    public const string CRITICAL_CLICK_MULTIPLIER = "CRITICAL_CLICK_MULTIPLIER";
    public const string CUMULATIVE = "CUMULATIVE";
    public const string CURRENT = "CURRENT";
    public const string CURRENT_DPS = "CURRENT_DPS";
    public const string Cur_Reward = "Cur_Reward";
    public const string DIAMONDS = "DIAMONDS";
    public const string DPS = "DPS";
    public const string DPS_DAMAGE = "DPS_DAMAGE";
    public const string DPS_MULTIPLIER = "DPS_MULTIPLIER";
    public const string DURATION = "DURATION";
    public const string FAIRIES = "FAIRIES";
    public const string GGTip = "GGTip";
    public const string HERO_DPS = "HERO_DPS";
    public const string HIGHEST_LEVEL = "HIGHEST_LEVEL";
    public const string HIRE = "HIRE";
    public const string Inputname_Des = "Inputname_Des";
    public const string Inputname_sure = "Inputname_sure";
    public const string LastPage = "LastPage";
    public const string Level = "Level";
    public const string MUSIC = "MUSIC";
    public const string Match = "Match";
    public const string Match_CanReward = "Match_CanReward";
    public const string Match_Continue = "Match_Continue";
    public const string Match_Desc = "Match_Desc";
    public const string Match_Introduce = "Match_Introduce";
    public const string Match_MatchEnd = "Match_MatchEnd";
    public const string Match_Point = "Match_Point";
    public const string Match_Quit = "Match_Quit";
    public const string Match_Rank_Desc = "Match_Rank_Desc";
    public const string Match_Reward_Desc = "Match_Reward_Desc";
    public const string Match_SignUpEnd = "Match_SignUpEnd";
    public const string Match_Start = "Match_Start";
    public const string Match_Tip = "Match_Tip";
    public const string MyRank = "MyRank";
    public const string NEXT_LEVEL = "NEXT_LEVEL";
    public const string NextPage = "NextPage";
    public const string Next_Reward = "Next_Reward";
    public const string PRESTIGE = "PRESTIGE";
    public const string PRESTIGE_BUTTON = "PRESTIGE_BUTTON";
    public const string PRESTIGE_DESCRIPTION = "PRESTIGE_DESCRIPTION";
    public const string PRESTIGE_FULL_TEAM_LABEL = "PRESTIGE_FULL_TEAM_LABEL";
    public const string PRESTIGE_HERO_BONUS_LABEL = "PRESTIGE_HERO_BONUS_LABEL";
    public const string PRESTIGE_PANEL_DESCRIPTION = "PRESTIGE_PANEL_DESCRIPTION";
    public const string PRESTIGE_PANEL_TITLE = "PRESTIGE_PANEL_TITLE";
    public const string PRESTIGE_STAGE_COMPLETE_LABEL = "PRESTIGE_STAGE_COMPLETE_LABEL";
    public const string PRESTIGE_TOTAL = "PRESTIGE_TOTAL";
    public const string Player_DESCRIPTION = "Player_DESCRIPTION";
    public const string Prizes = "Prizes";
    public const string Prizes_List = "Prizes_List";
    public const string QUICK_REVIVE_TIMER = "QUICK_REVIVE_TIMER";
    public const string RELICS = "RELICS";
    public const string Rank = "Rank";
    public const string Rank_List = "Rank_List";
    public const string SALVAGE = "SALVAGE";
    public const string SALVAGE_DESCRIPTION = "SALVAGE_DESCRIPTION";
    public const string SEC = "SEC";
    public const string SOUND = "SOUND";
    public const string STAGE = "STAGE";
    public const string STATS = "STATS";
    public const string STATS_DESCRIPTION = "STATS_DESCRIPTION";
    public const string SURE = "SURE";
    public const string SureQuitTip = "SureQuitTip";
    public const string TAP_DAMAGE = "TAP_DAMAGE";
    public const string TOTAL_BOSS_KILLS = "TOTAL_BOSS_KILLS";
    public const string TOTAL_CLICKS = "TOTAL_CLICKS";
    public const string TOTAL_CRITICALS = "TOTAL_CRITICALS";
    public const string TOTAL_GOLD = "TOTAL_GOLD";
    public const string TOTAL_GOLD_MULTIPLIER = "TOTAL_GOLD_MULTIPLIER";
    public const string TOTAL_HERO_LEVELS = "TOTAL_HERO_LEVELS";
    public const string TOTAL_MONSTER_KILLS = "TOTAL_MONSTER_KILLS";
    public const string TOTAL_PRESTIGES = "TOTAL_PRESTIGES";
    public const string TREASURE_CHESTS = "TREASURE_CHESTS";
    public const string TUTORIAL = "TUTORIAL";
    public const string UNLOCK = "UNLOCK";
    public const string UNLOCK_AT_LEVEL = "UNLOCK_AT_LEVEL";
    public const string UPGRADE_BUTTON_LEVEL_MAX = "UPGRADE_BUTTON_LEVEL_MAX";
    public const string UPGRADE_BUTTON_LEVEL_UP = "UPGRADE_BUTTON_LEVEL_UP";
    public const string UPGRADE_BUTTON_UNLOCK_SKILL = "UPGRADE_BUTTON_UNLOCK_SKILL";
    public const string USE_PERK = "USE_PERK";
    /// <summary>
    /// Looked up exactly as written. A constant whose value differs from the StringId in the config
    /// finds no row.
    /// </summary>
    public const string UseDiaomondRelive = "UseDiaomondRelive";
    public const string Weapon_Attribute = "Weapon_Attribute";
    public const string Weapon_Desc = "Weapon_Desc";
    public const string Weapon_Hero = "Weapon_Hero";
    public const string Weapon_Herodps = "Weapon_Herodps";
    public const string Weapon_Proceed = "Weapon_Proceed";
    public const string Weapon_Upgrade = "Weapon_Upgrade";
    public const string Weapon_Upgrade_Desc = "Weapon_Upgrade_Desc";

    /// <summary>
    /// Simplified Chinese text of a string id.
    /// </summary>
    public static string GetChinese(string key)
    {
        // The first call creates the LanguageConfigMgr instance through BSingleton if none exists
        // yet. There is no fallback to the id itself: if GetConfig yields null for an id, reading
        // ChineseSimp throws NullReferenceException, so every id passed needs a row in the loaded
        // table.
        return BSingleton<LanguageConfigMgr>.Instance.GetConfig(key).ChineseSimp;
    }

    /// <summary>
    /// Fills the placeholders {0} and {1} of a localized template with arg1 and arg2.
    /// </summary>
    public static string ChangeString(string format, string arg1, string arg2)
    {
        // For example, ChangeString("{0} of {1}", "3", "10") gives "3 of 10". Every occurrence of
        // each placeholder is replaced. Unlike string.Format, other braces and placeholders from
        // {2} on stay as literal text, and nothing throws on them. The two replacements run in
        // order, so an arg1 that contains "{1}" is filled by the second Replace too:
        // ChangeString("{0}", "{1}", "x") gives "x". A null argument makes String.Replace remove
        // its placeholder, while a null format throws.
        return format.Replace("{0}", arg1).Replace("{1}", arg2);
    }
}
