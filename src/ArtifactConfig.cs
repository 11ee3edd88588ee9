/// <summary>
/// Maps one artifact row onto properties, including nineteen per-slot costs, and declares a manager
/// type keyed by ArtifactId. The constructor sizes Cost to 19, and ReadItem fills slots 0 through
/// 18 from the Cost_19_n columns along with the scalar fields. ArtifactData looks up rows by id and
/// uses EffectAdd, DamageAdd, CostCoEff and CostExpo to compute an artifact's effect, damage and
/// upgrade price.
/// </summary>
class ArtifactConfigMgr : CCfg1KeyMgrTemplate<ArtifactConfigMgr, uint, ArtifactConfig>
{

}

class ArtifactConfig : ITabItem, ITabItemWith1Key<uint>
{
    public uint ArtifactId {get; private set;}
    public uint Maxlevel {get; private set;}
    public uint BonusType {get; private set;}
    /// <summary>
    /// ArtifactData.EffectAdd multiplies EffectAdd by the artifact level, and DamageAdd serves as
    /// the level-1 base in ArtifactData.DamageAdd.
    /// </summary>
    public float EffectAdd {get; private set;}
    public float DamageAdd {get; private set;}
    /// <summary>
    /// CostCoEff and CostExpo feed ArtifactData.LevelUpCost as coefficient times (level + 1) raised
    /// to the exponent; for example, 10 and 2 at level 2 give 10 * 3^2 = 90.
    /// </summary>
    public float CostCoEff {get; private set;}
    public float CostExpo {get; private set;}
    public string ArtifactName {get; private set;}
    public string ArtifactEffect {get; private set;}
    public string Artifact_Desc {get; private set;}
    /// <summary>
    /// Cost has a fixed length, so indexing past 18 throws; adding cost columns means enlarging the
    /// array in the constructor as well.
    /// </summary>
    public uint[] Cost {get; private set;}


    public ArtifactConfig()
    {
        // This length must match the Cost_19_n constants and the ReadItem assignments, which write
        // indices 0 to 18.
        Cost = new uint[19];
    }

    public static readonly string _KEY_ArtifactId = "ArtifactId";
    public static readonly string _KEY_Maxlevel = "Maxlevel";
    public static readonly string _KEY_BonusType = "BonusType";
    public static readonly string _KEY_EffectAdd = "EffectAdd";
    public static readonly string _KEY_DamageAdd = "DamageAdd";
    public static readonly string _KEY_CostCoEff = "CostCoEff";
    public static readonly string _KEY_CostExpo = "CostExpo";
    public static readonly string _KEY_ArtifactName = "ArtifactName";
    public static readonly string _KEY_ArtifactEffect = "ArtifactEffect";
    public static readonly string _KEY_Artifact_Desc = "Artifact_Desc";
    /// <summary>
    /// The 19 in each name matches the array length, and the final number is the slot index that
    /// ReadItem writes.
    /// </summary>
    public static readonly string _KEY_Cost_19_0 = "Cost_19_0";
    public static readonly string _KEY_Cost_19_1 = "Cost_19_1";
    public static readonly string _KEY_Cost_19_2 = "Cost_19_2";
    public static readonly string _KEY_Cost_19_3 = "Cost_19_3";
    public static readonly string _KEY_Cost_19_4 = "Cost_19_4";
    public static readonly string _KEY_Cost_19_5 = "Cost_19_5";
    public static readonly string _KEY_Cost_19_6 = "Cost_19_6";
    public static readonly string _KEY_Cost_19_7 = "Cost_19_7";
    public static readonly string _KEY_Cost_19_8 = "Cost_19_8";
    public static readonly string _KEY_Cost_19_9 = "Cost_19_9";
    public static readonly string _KEY_Cost_19_10 = "Cost_19_10";
    public static readonly string _KEY_Cost_19_11 = "Cost_19_11";
    public static readonly string _KEY_Cost_19_12 = "Cost_19_12";
    public static readonly string _KEY_Cost_19_13 = "Cost_19_13";
    public static readonly string _KEY_Cost_19_14 = "Cost_19_14";
    public static readonly string _KEY_Cost_19_15 = "Cost_19_15";
    public static readonly string _KEY_Cost_19_16 = "Cost_19_16";
    public static readonly string _KEY_Cost_19_17 = "Cost_19_17";
    public static readonly string _KEY_Cost_19_18 = "Cost_19_18";

    public uint GetKey1()
    {
        return ArtifactId;
    }

    public bool ReadItem(TabFile tf)
    {
        ArtifactId = tf.Get<uint>(_KEY_ArtifactId);
        Maxlevel = tf.Get<uint>(_KEY_Maxlevel);
        BonusType = tf.Get<uint>(_KEY_BonusType);
        EffectAdd = tf.Get<float>(_KEY_EffectAdd);
        DamageAdd = tf.Get<float>(_KEY_DamageAdd);
        CostCoEff = tf.Get<float>(_KEY_CostCoEff);
        CostExpo = tf.Get<float>(_KEY_CostExpo);
        ArtifactName = tf.Get<string>(_KEY_ArtifactName);
        ArtifactEffect = tf.Get<string>(_KEY_ArtifactEffect);
        Artifact_Desc = tf.Get<string>(_KEY_Artifact_Desc);
        // Each slot n receives the column whose name ends in _n, so a gap or reordering here would
        // shift costs between slots.
        Cost[0] = tf.Get<uint>(_KEY_Cost_19_0);
        Cost[1] = tf.Get<uint>(_KEY_Cost_19_1);
        Cost[2] = tf.Get<uint>(_KEY_Cost_19_2);
        Cost[3] = tf.Get<uint>(_KEY_Cost_19_3);
        Cost[4] = tf.Get<uint>(_KEY_Cost_19_4);
        Cost[5] = tf.Get<uint>(_KEY_Cost_19_5);
        Cost[6] = tf.Get<uint>(_KEY_Cost_19_6);
        Cost[7] = tf.Get<uint>(_KEY_Cost_19_7);
        Cost[8] = tf.Get<uint>(_KEY_Cost_19_8);
        Cost[9] = tf.Get<uint>(_KEY_Cost_19_9);
        Cost[10] = tf.Get<uint>(_KEY_Cost_19_10);
        Cost[11] = tf.Get<uint>(_KEY_Cost_19_11);
        Cost[12] = tf.Get<uint>(_KEY_Cost_19_12);
        Cost[13] = tf.Get<uint>(_KEY_Cost_19_13);
        Cost[14] = tf.Get<uint>(_KEY_Cost_19_14);
        Cost[15] = tf.Get<uint>(_KEY_Cost_19_15);
        Cost[16] = tf.Get<uint>(_KEY_Cost_19_16);
        Cost[17] = tf.Get<uint>(_KEY_Cost_19_17);
        Cost[18] = tf.Get<uint>(_KEY_Cost_19_18);
        
        return true;
    }
};
