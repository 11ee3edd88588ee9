 
/// <summary>
/// Manager of ShopConfig rows keyed by int, via the shared template.
/// </summary>
class ShopConfigMgr : CCfg1KeyMgrTemplate<ShopConfigMgr, int, ShopConfig>
{
};
