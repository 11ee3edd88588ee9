/*
 * Loads or saves every save table in one fixed sequence. Each table goes through its type's
 * BSingleton instance and the LocalBase load or save path.
 */
using System;

public class LocalDataMgr : BSingleton<LocalDataMgr>
{
    /// <summary>
    /// 加载完成的回调
    /// </summary>
    public Action LoadDataComplete;

    /// <summary>
    /// 读取所有数据
    /// </summary>
    public void LoadAllData()
    {

        // No callback is passed to any table load, so completion is signalled only through
        // LoadDataComplete below.
        BSingleton<t_PlayerInfo>.Instance.LoadData<t_PlayerInfo>(null);
        BSingleton<t_HeroData>.Instance.LoadData<t_HeroData>(null);
        BSingleton<t_PlayerSkills>.Instance.LoadData<t_PlayerSkills>(null);
        BSingleton<t_AchievementData>.Instance.LoadData<t_AchievementData>(null);
        BSingleton<t_FairyData>.Instance.LoadData<t_FairyData>(null);
        BSingleton<t_StatisticsData>.Instance.LoadData<t_StatisticsData>(null);
        BSingleton<t_ArtifactData>.Instance.LoadData<t_ArtifactData>(null);
        BSingleton<t_WeaponData>.Instance.LoadData<t_WeaponData>(null);

        // Invoked without a null check, so a handler must be assigned before LoadAllData runs.
        LoadDataComplete();
    }

    /// <summary>
    /// 保存所有数据
    /// </summary>
    public void SaveAllData()
    {

        // Each call writes the file named after that table's type, built from the live game state
        // at that moment.
        BSingleton<t_PlayerInfo>.Instance.SaveData<t_PlayerInfo>();
        BSingleton<t_HeroData>.Instance.SaveData<t_HeroData>();
        BSingleton<t_PlayerSkills>.Instance.SaveData<t_PlayerSkills>();     
        BSingleton<t_AchievementData>.Instance.SaveData<t_AchievementData>();
        BSingleton<t_FairyData>.Instance.SaveData<t_FairyData>();
        BSingleton<t_StatisticsData>.Instance.SaveData<t_StatisticsData>();
        BSingleton<t_ArtifactData>.Instance.SaveData<t_ArtifactData>();
        BSingleton<t_WeaponData>.Instance.SaveData<t_WeaponData>();
    }

}
