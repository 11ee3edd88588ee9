/// <summary>
/// 成就数据
/// </summary>
public class AchievementData
{
    //成就表ID
    public uint Id;
    // 当前等级
    public uint CurLevel;

    /// <summary>
    /// A new achievement starts at level 0 unless a level is given.
    /// </summary>
    public AchievementData(uint id,uint level = 0)
    {
        Id = id;
        CurLevel = level;
    }
};
