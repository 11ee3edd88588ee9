/// <summary>
/// Reads artifact level rows of two int columns, ArtifactLevel and Cost, from a TabFile and
/// declares a manager type keyed by ArtifactLevel; ReadItem fills both properties and always
/// returns true.
/// </summary>
class ArtifactLevelConfigMgr : CCfg1KeyMgrTemplate<ArtifactLevelConfigMgr, int, ArtifactLevelConfig>
{

}

class ArtifactLevelConfig : ITabItem, ITabItemWith1Key<int>
{
    public int ArtifactLevel {get; private set;}
    public int Cost {get; private set;}
    public static readonly string _KEY_ArtifactLevel = "ArtifactLevel";
    public static readonly string _KEY_Cost = "Cost";
    

    public int GetKey1()
    {
        return ArtifactLevel;
    }

    public bool ReadItem(TabFile tf)
    {
        ArtifactLevel = tf.Get<int>(_KEY_ArtifactLevel);
        Cost = tf.Get<int>(_KEY_Cost);
        
        return true;
    }
};
