/// <summary>
/// Holds one hero's static definition, keyed by HeroId and filled from a TabFile row in ReadItem.
/// Cost and damage figures such as CostMultiplier, InitCostGold, InitDPS and the LevelDps columns
/// are kept as raw strings rather than numbers; HeroConfigTmpData turns InitCostGold and InitDPS
/// into BigNum values once per hero.
/// </summary>
class HeroConfig : ITabItem, ITabItemWith1Key<uint>
{
    public static readonly string _KEY_HeroId = "HeroId";
    public static readonly string _KEY_ModelId = "ModelId";
    public static readonly string _KEY_Name = "Name";
    public static readonly string _KEY_CostMultiplier = "CostMultiplier";
    public static readonly string _KEY_InitCostGold = "InitCostGold";
    public static readonly string _KEY_InitDPS = "InitDPS";
    public static readonly string _KEY_AttackSpeed = "AttackSpeed";
    public static readonly string _KEY_LevelDps1 = "LevelDps1";
    public static readonly string _KEY_LevelDps100 = "LevelDps100";
    public static readonly string _KEY_LevelDps1000 = "LevelDps1000";
    public static readonly string _KEY_Desc = "Desc";

    public uint HeroId { get; private set; }
    public string ModelId { get; private set; }
    public string Name { get; private set; }
    public string CostMultiplier { get; private set; }
    public string InitCostGold { get; private set; }
    public string InitDPS { get; private set; }
    public float AttackSpeed { get; private set; }
    public string LevelDps1 { get; private set; }
    public string LevelDps100 { get; private set; }
    public string LevelDps1000 { get; private set; }
    public string Desc { get; private set; }

    public uint GetKey1() { return HeroId; }
    /// <summary>
    /// Only HeroId and AttackSpeed are parsed to numbers here; every other column is taken as text,
    /// so any numeric checking of the string columns happens wherever they are converted, not at
    /// load time, and this method always returns true.
    /// </summary>
    public bool ReadItem(TabFile tf)
    {
        HeroId = tf.Get<uint>(_KEY_HeroId);
        ModelId = tf.Get<string>(_KEY_ModelId);
        this.Name = tf.Get<string>(_KEY_Name);
        CostMultiplier = tf.Get<string>(_KEY_CostMultiplier);
        InitCostGold = tf.Get<string>(_KEY_InitCostGold);
        InitDPS = tf.Get<string>(_KEY_InitDPS);
        AttackSpeed = tf.Get<float>(_KEY_AttackSpeed);
        LevelDps1 = tf.Get<string>(_KEY_LevelDps1);
        LevelDps100 = tf.Get<string>(_KEY_LevelDps100);
        LevelDps1000 = tf.Get<string>(_KEY_LevelDps1000);
        Desc = tf.Get<string>(_KEY_Desc);
        return true;
    }
};
