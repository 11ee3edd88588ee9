 
/// <summary>
/// Manager of ConstConfig rows keyed by string ConfigId, queried by HeroData.
/// </summary>
class ConstConfigMgr : CCfg1KeyMgrTemplate<ConstConfigMgr, string, ConstConfig>
{
};
