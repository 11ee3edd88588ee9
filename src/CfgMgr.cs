/*
 * Loads the configuration tables: InitCfg fetches each table as a TextAsset through
 * LoaderControlRes and passes it to the Init of the matching config manager singleton. The
 * instance string fields hold the resource names, so each loaded path is strConfigPath followed by
 * a field's value. The tables are loaded one at a time in a fixed order.
 */
using UnityEngine;


//=================== 配置相关 ======================

public class CfgMgr : BSingleton<CfgMgr>
{
    /// <summary>
    /// This is the shared prefix for every table, so changing it moves every config lookup at once.
    /// </summary>
    public static string strConfigPath = "Config/";
    public string StageConfig = "StageConfig";
    public string HeroConfig = "HeroConfig";
    public string HeroSkillConfig = "HeroSkillConfig";
    public string AchievementConfig = "AchievementConfig";
    public string ConstConfig = "ConstConfig";
    public string LanguageConfig = "LanguageConfig";
    public string ActiveSkillConfig = "ActiveSkillConfig";
    public string ArtifactConfig = "ArtifactConfig";
    public string ArtifactUnlockConfig = "ArtifactUnlockConfig";
    public string FairyConfig = "FairyConfig";
    public string ShopConfig = "ShopConfig";
    public string ArtifactBreakConfig = "ArtifactBreakConfig";
    public string ArtifactLevelConfig = "ArtifactLevelConfig";
    public string MatchRewardConfig = "MatchRewardConfig";
    public string WeaponConfig = "WeaponConfig";

    /// <summary>
    /// This must run before any manager is queried; for example, ArtifactData reads
    /// ArtifactConfigMgr whenever its stats are read.
    /// </summary>
    public void InitCfg()
    {
        BSingleton<StageConfigMgr>.Instance.Init(CommonLoad(StageConfig));
        BSingleton<HeroConfigMgr>.Instance.Init(CommonLoad(HeroConfig));
        BSingleton<HeroSkillConfigMgr>.Instance.Init(CommonLoad(HeroSkillConfig));
        BSingleton<AchievementConfigMgr>.Instance.Init(CommonLoad(AchievementConfig));
        BSingleton<ConstConfigMgr>.Instance.Init(CommonLoad(ConstConfig));
        BSingleton<LanguageConfigMgr>.Instance.Init(CommonLoad(LanguageConfig));
        BSingleton<ActiveSkillConfigMgr>.Instance.Init(CommonLoad(ActiveSkillConfig));
        BSingleton<ArtifactConfigMgr>.Instance.Init(CommonLoad(ArtifactConfig));

        BSingleton<ArtifactUnlockConfigMgr>.Instance.Init(CommonLoad(ArtifactUnlockConfig));
        BSingleton<FairyConfigMgr>.Instance.Init(CommonLoad(FairyConfig));
        BSingleton<ShopConfigMgr>.Instance.Init(CommonLoad(ShopConfig));
        BSingleton<ArtifactBreakConfigMgr>.Instance.Init(CommonLoad(ArtifactBreakConfig));

        BSingleton<ArtifactLevelConfigMgr>.Instance.Init(CommonLoad(ArtifactLevelConfig));
        BSingleton<MatchRewardConfigMgr>.Instance.Init(CommonLoad(MatchRewardConfig));
        BSingleton<WeaponConfigMgr>.Instance.Init(CommonLoad(WeaponConfig));
    }

    public TextAsset CommonLoad(string strName)
    {
        // The as cast yields null instead of throwing when the loaded asset is not a TextAsset,
        // and that null is passed on to Init.
        return BSingleton<LoaderControlRes>.Instance.LoadByName(strConfigPath + strName) as TextAsset;
    }
}
