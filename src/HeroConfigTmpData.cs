/*
 * Caches, per hero ID, the BigNum forms of a hero's InitCostGold and InitDPS strings. Get parses
 * them from HeroConfigMgr on the first request and returns the stored object afterwards; the
 * static dictionary lives for the whole run, so later config changes are not picked up.
 */
using System.Collections.Generic;
using W3b.Sine;

public class HeroConfigTmpData
{
    public BigNum InitCostGold;
    public BigNum InitDPS;

    private static Dictionary<uint, HeroConfigTmpData> _DicData = new Dictionary<uint, HeroConfigTmpData>();

    public static HeroConfigTmpData Get(uint dwId)
    {
        if (_DicData.ContainsKey(dwId))
        {
            return _DicData[dwId];
        }

        HeroConfigTmpData data = new HeroConfigTmpData();
        HeroConfig config = BSingleton<HeroConfigMgr>.Instance.GetConfig(dwId);
        data.InitCostGold = BigMathTool.StringToBigNum(config.InitCostGold, true);
        data.InitDPS = BigMathTool.StringToBigNum(config.InitDPS, true);
        _DicData.Add(dwId, data);
        return data;
    }
}
