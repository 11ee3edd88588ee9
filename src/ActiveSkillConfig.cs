/// <summary>
/// Maps one row of the active skill table onto read-only properties and declares a manager type
/// keyed by SkillId. ReadItem fetches each column through TabFile.Get using the type of the
/// matching property. The integer columns come in as uint, BaseValue and UpgradeValue as float, and
/// the text columns, UnlockCost among them, as strings.
/// </summary>
class ActiveSkillConfigMgr : CCfg1KeyMgrTemplate<ActiveSkillConfigMgr, uint, ActiveSkillConfig>
{

}

class ActiveSkillConfig : ITabItem, ITabItemWith1Key<uint>
{
    public uint SkillId {get; private set;}
    public string Owner { get; private set;}
    public string Icon { get; private set;}
    public string SkillName { get; private set; }
    public string SkillDesc { get; private set; }
    public uint SkillType {get; private set;}
    public uint UnlockLevel {get; private set;}
    public uint ActiveTime {get; private set;}
    public uint CoolDownTime {get; private set;}
    public float BaseValue {get; private set;}
    public float UpgradeValue {get; private set;}
    public uint LVLSpacing { get; private set; }

    //升级消耗
    public string UnlockCost { get; private set; }
    
    /// <summary>
    /// Each constant is the column header that ReadItem passes to TabFile.Get, so renaming a column
    /// in the table means changing the matching string here.
    /// </summary>
    public static readonly string _KEY_SkillId = "SkillId";
    public static readonly string _KEY_Owner = "Owner";
    public static readonly string _KEY_Icon = "Icon";
    public static readonly string _KEY_SkillName = "SkillName";
    public static readonly string _KEY_SkillDesc = "SkillDesc";
    public static readonly string _KEY_SkillType = "SkillType";
    public static readonly string _KEY_UnlockLevel = "UnlockLevel";
    public static readonly string _KEY_ActiveTime = "ActiveTime";
    public static readonly string _KEY_CoolDownTime = "CoolDownTime";
    public static readonly string _KEY_BaseValue = "BaseValue";
    public static readonly string _KEY_UpgradeValue = "UpgradeValue";
    public static readonly string _KEY_LVLSpacing = "LVLSpacing";
    public static readonly string _KEY_UnlockCost = "UnlockCost";
    
    

    public uint GetKey1()
    {
        return SkillId;
    }

    public bool ReadItem(TabFile tf)
    {
        // The setters are private, so within this class the row's values are set only here, in the
        // order the properties are declared, with no checks on what is read.
        SkillId = tf.Get<uint>(_KEY_SkillId);
        Owner = tf.Get<string>(_KEY_Owner);
        Icon = tf.Get<string>(_KEY_Icon);
        SkillName = tf.Get<string>(_KEY_SkillName);
        SkillDesc = tf.Get<string>(_KEY_SkillDesc);
        SkillType = tf.Get<uint>(_KEY_SkillType);
        UnlockLevel = tf.Get<uint>(_KEY_UnlockLevel);
        ActiveTime = tf.Get<uint>(_KEY_ActiveTime);
        CoolDownTime = tf.Get<uint>(_KEY_CoolDownTime);
        BaseValue = tf.Get<float>(_KEY_BaseValue);
        UpgradeValue = tf.Get<float>(_KEY_UpgradeValue);
        LVLSpacing = tf.Get<uint>(_KEY_LVLSpacing);
        UnlockCost = tf.Get<string>(_KEY_UnlockCost);
      

        // Returns true unconditionally; this method does no checks of its own on the values it
        // read.
        return true;
    }
};
