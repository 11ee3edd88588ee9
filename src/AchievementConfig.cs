/*
 * Holds one row of the achievement table and declares a manager type over such rows keyed by uint.
 * ReadItem pulls each column from a TabFile by the column names held in the _KEY_ constants. It
 * fills the five goal and five reward slots that the constructor allocates. GetKey1 exposes Id as
 * the row's single key.
 */
using System;

class AchievementConfigMgr : CCfg1KeyMgrTemplate<AchievementConfigMgr, uint, AchievementConfig>
{

}

class AchievementConfig : ITabItem, ITabItemWith1Key<uint>
{
    /// <summary>
    /// The arrays must exist before ReadItem runs, because ReadItem writes into fixed slots 0 to 4
    /// rather than assigning new arrays.
    /// </summary>
    public AchievementConfig()
    {
        Goal = new string[5];
        Reward = new uint[5];
    }

    public uint Id {get; private set;}
    public string Icon {get; private set;}
    public string[] Goal{ get; private set;}
    public uint[] Reward {get; private set;}
    public string Type {get; private set;}

    public static readonly string _KEY_Id = "Id";
    public static readonly string _KEY_Icon = "Icon";
    /// <summary>
    /// The suffix of each column name is the slot index, so slot n of Goal and of Reward is read
    /// from the column whose name ends in _n.
    /// </summary>
    public static readonly string _KEY_Goal_5_0 = "Goal_5_0";
    public static readonly string _KEY_Goal_5_1 = "Goal_5_1";
    public static readonly string _KEY_Goal_5_2 = "Goal_5_2";
    public static readonly string _KEY_Goal_5_3 = "Goal_5_3";
    public static readonly string _KEY_Goal_5_4 = "Goal_5_4";
    public static readonly string _KEY_Reward_5_0 = "Reward_5_0";
    public static readonly string _KEY_Reward_5_1 = "Reward_5_1";
    public static readonly string _KEY_Reward_5_2 = "Reward_5_2";
    public static readonly string _KEY_Reward_5_3 = "Reward_5_3";
    public static readonly string _KEY_Reward_5_4 = "Reward_5_4";
    public static readonly string _KEY_Type = "Type";

    public uint GetKey1()
    {
        return Id;
    }

    public bool ReadItem(TabFile tf)
    {
        Id = tf.Get<uint>(_KEY_Id);
        Icon = tf.Get<string>(_KEY_Icon);
        Goal[0] = tf.Get<string>(_KEY_Goal_5_0);
        Goal[1] = tf.Get<string>(_KEY_Goal_5_1);
        Goal[2] = tf.Get<string>(_KEY_Goal_5_2);
        Goal[3] = tf.Get<string>(_KEY_Goal_5_3);
        Goal[4] = tf.Get<string>(_KEY_Goal_5_4);
        Reward[0] = tf.Get<uint>(_KEY_Reward_5_0);
        Reward[1] = tf.Get<uint>(_KEY_Reward_5_1);
        Reward[2] = tf.Get<uint>(_KEY_Reward_5_2);
        Reward[3] = tf.Get<uint>(_KEY_Reward_5_3);
        Reward[4] = tf.Get<uint>(_KEY_Reward_5_4);
        Type = tf.Get<string>(_KEY_Type);
        return true;
    }
};
