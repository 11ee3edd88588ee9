 
/// <summary>
/// Manager of LanguageConfig rows keyed by string StringId, via the shared template.
/// </summary>
class LanguageConfigMgr : CCfg1KeyMgrTemplate<LanguageConfigMgr, string, LanguageConfig>
{
};
