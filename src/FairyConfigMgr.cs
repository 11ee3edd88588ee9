 
/// <summary>
/// Manager of FairyConfig rows keyed by unsigned PowerUpID, via the shared template.
/// </summary>
class FairyConfigMgr : CCfg1KeyMgrTemplate<FairyConfigMgr, uint, FairyConfig>
{
};
