/// <summary>
/// Supplies HeroConfig rows by uint HeroId to HeroConfigTmpData through BSingleton.
/// </summary>
class HeroConfigMgr : CCfg1KeyMgrTemplate<HeroConfigMgr, uint, HeroConfig>
{
};
