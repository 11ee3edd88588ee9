 
/// <summary>
/// Manager of MatchRewardConfig rows keyed by unsigned Id, via the shared template.
/// </summary>
class MatchRewardConfigMgr : CCfg1KeyMgrTemplate<MatchRewardConfigMgr, uint, MatchRewardConfig>
{
};
