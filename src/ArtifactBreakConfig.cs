/// <summary>
/// Reads rows of three int columns from a TabFile, keyed by ArtifactNum, and declares a manager
/// type over them; ReadItem fills all three properties and always returns true.
/// </summary>
class ArtifactBreakConfigMgr : CCfg1KeyMgrTemplate<ArtifactBreakConfigMgr, int, ArtifactBreakConfig>
{

}

class ArtifactBreakConfig : ITabItem, ITabItemWith1Key<int>
{
    public int ArtifactNum {get; private set;}
    public int NumCost {get; private set;}
    public int RankCost {get; private set;}
    
    public static readonly string _KEY_ArtifactNum = "ArtifactNum";
    public static readonly string _KEY_NumCost = "NumCost";
    public static readonly string _KEY_RankCost = "RankCost";
    

    public int GetKey1()
    {
        return ArtifactNum;
    }

    public bool ReadItem(TabFile tf)
    {
        // The columns are read as int, so negative values pass through unchanged.
        ArtifactNum = tf.Get<int>(_KEY_ArtifactNum);
        NumCost = tf.Get<int>(_KEY_NumCost);
        RankCost = tf.Get<int>(_KEY_RankCost);
        
        return true;
    }
};
