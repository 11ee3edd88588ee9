/// <summary>
/// Reads unlock rows of two uint columns, UnlockIndex and Cost, from a TabFile and declares a
/// manager type keyed by UnlockIndex; ReadItem fills both properties and always returns true.
/// </summary>
class ArtifactUnlockConfigMgr : CCfg1KeyMgrTemplate<ArtifactUnlockConfigMgr, uint, ArtifactUnlockConfig>
{

}

class ArtifactUnlockConfig : ITabItem, ITabItemWith1Key<uint>
{
    public uint UnlockIndex {get; private set;}
    public uint Cost {get; private set;}
    public static readonly string _KEY_UnlockIndex = "UnlockIndex";
    public static readonly string _KEY_Cost = "Cost";
    

    public uint GetKey1()
    {
        return UnlockIndex;
    }

    public bool ReadItem(TabFile tf)
    {
        UnlockIndex = tf.Get<uint>(_KEY_UnlockIndex);
        Cost = tf.Get<uint>(_KEY_Cost);
        
        return true;
    }
};
