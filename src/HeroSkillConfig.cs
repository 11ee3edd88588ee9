/// <summary>
/// Holds one hero skill row: owning hero, skill ID, type, bonus amount, unlock level and cost.
/// GetKey1 returns HeroId rather than SkillId, so HeroSkillConfigMgr gathers all of a hero's skills
/// into one group, whose order HeroData.CheckHaveUnlockSkill relies on when it skips entries
/// already learned.
/// </summary>
class HeroSkillConfig : ITabItem, ITabItemWith1Key<uint>
{
    public static readonly string _KEY_HeroId = "HeroId";
    public static readonly string _KEY_SkillId = "SkillId";
    public static readonly string _KEY_SkillName = "SkillName";
    public static readonly string _KEY_SkillType = "SkillType";
    public static readonly string _KEY_Addition = "Addition";
    public static readonly string _KEY_UnlockLevel = "UnlockLevel";
    public static readonly string _KEY_UnlockCost = "UnlockCost";
    public static readonly string _KEY_SkillDesc = "SkillDesc";
    public static readonly string _KEY_SkillIcon = "SkillIcon";

    public uint HeroId { get; private set; }
    public uint SkillId { get; private set; }
    public string SkillName { get; private set; }
    public uint SkillType { get; private set; }
    public float Addition { get; private set; }
    /// <summary>
    /// HeroData compares this with the hero's level modulo HeroEvolveLevel, so it counts levels
    /// since the last evolve rather than total level.
    /// </summary>
    public uint UnlockLevel { get; private set; }
    public string UnlockCost { get; private set; }
    public string SkillDesc { get; private set; }
    public string SkillIcon { get; private set; }

    public uint GetKey1() { return HeroId; }
    public bool ReadItem(TabFile tf)
    {
        HeroId = tf.Get<uint>(_KEY_HeroId);
        SkillId = tf.Get<uint>(_KEY_SkillId);
        SkillName = tf.Get<string>(_KEY_SkillName);
        SkillType = tf.Get<uint>(_KEY_SkillType);
        Addition = tf.Get<float>(_KEY_Addition);
        UnlockLevel = tf.Get<uint>(_KEY_UnlockLevel);
        UnlockCost = tf.Get<string>(_KEY_UnlockCost);
        SkillDesc = tf.Get<string>(_KEY_SkillDesc);
        SkillIcon = tf.Get<string>(_KEY_SkillIcon);
        return true;
    }
};
