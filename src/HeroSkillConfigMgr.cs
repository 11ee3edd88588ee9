/// <summary>
/// Group manager: HeroData fetches a hero's skill rows via GetGroup(HeroId).
/// </summary>
class HeroSkillConfigMgr : CCfg1GroupMgrTemplate<HeroSkillConfigMgr, uint, HeroSkillConfig>
{
};
