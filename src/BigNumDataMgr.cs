using System.Collections.Generic;
using UnityEngine;
using W3b.Sine;

/// <summary>
/// 大数表达式计算缓存管理器
/// </summary>
public class BigNumDataMgr
{
    /// <summary>
    /// TmpDataMgr also holds key+key entries written by MathAction_Damage, so no other curve may
    /// use a key equal to some key doubled.
    /// </summary>
    private static Dictionary<string, BigNum> _tmpDataMgr = new Dictionary<string, BigNum>();   //用于存储公式数据
    private static Dictionary<string, BigNum> _tmpDataAddMgr = new Dictionary<string, BigNum>();   //用于存储公式数据，带百分比的专用
    /// <summary>
    /// Last percentage seen per key, read and updated by isSameAddPercent.
    /// </summary>
    private static Dictionary<string, BigNum> lastAddPercent = new Dictionary<string, BigNum>();
    private static Dictionary<string, int> lastLevel = new Dictionary<string, int>();
    /// <summary>
    /// 缓存数据
    /// </summary>
    public static Dictionary<string, BigNum> TmpDataMgr
    {
        get
        {
            return _tmpDataMgr;
        }
    }

    /// <summary>
    /// 缓存数据，带百分比
    /// </summary>
    public static Dictionary<string, BigNum> TmpDataAddMgr
    {
        get
        {
            return _tmpDataAddMgr;
        }
    }

    /// <summary>
    /// 清除所有缓存
    /// </summary>
    public static void ClearData()
    {
        // New dictionaries replace the old ones, so references taken earlier through TmpDataMgr
        // keep the old contents. After a clear, the next level delta is measured from defaultLevel
        // again.
        _tmpDataMgr = new Dictionary<string, BigNum>();
        _tmpDataAddMgr = new Dictionary<string, BigNum>();
        lastLevel = new Dictionary<string, int>();
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="beginNum">初始值</param>
    /// <param name="compareLevel">当前级别</param>
    /// <returns></returns>
    public static BigNum MathAction(string key, BigNum beginNum, int compareLevel)
    {
        // Uses Const.GetConst(key) as the growth factor and starts counting levels at 1.
        return MathAction(key, beginNum, compareLevel, Const.GetConst(key), 1);
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="beginNum">初始值</param>
    /// <param name="compareLevel">当前级别</param>
    /// <param name="defaultLevel">默认级别</param>
    /// <returns></returns>
    public static BigNum MathAction(string key, BigNum beginNum, int compareLevel, int defaultLevel)
    {
        return MathAction(key, beginNum, compareLevel, Const.GetConst(key), defaultLevel);
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="compareLevel">当前级别</param>
    /// <param name="expNum">经验曲线</param>
    /// <param name="defaultLevel">默认级别</param>
    /// <returns></returns>
    public static BigNum MathAction(string key, int compareLevel, BigNum expNum, int defaultLevel)
    {
        return MathAction(key, 1, compareLevel, expNum, defaultLevel);
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="beginNum">初始值</param>
    /// <param name="compareLevel">当前级别</param>
    /// <param name="expNum">经验曲线</param>
    /// <param name="defaultLevel">默认级别</param>
    /// <param name="addPercent">百分比数值</param>
    /// <returns></returns>
    public static BigNum MathAction(string key, BigNum beginNum, int compareLevel, BigNum expNum, int defaultLevel, float addPercent)
    {
        if (TmpDataAddMgr.ContainsKey(key))
        {
            // isChange false only reads the level change. The inner MathAction call must be the
            // one that records the new level, or it would see a delta of 0 and skip the growth.
            int deltaLevel = GetLevelDelta(key, compareLevel, defaultLevel, false);
            // isSameAddPercent runs first and so always records the percentage. It returns true
            // when the percentage is unchanged, and the cached value is reused only if the level
            // is also unchanged.
            if(isSameAddPercent(key,addPercent)&& deltaLevel==0)
            {
                return TmpDataAddMgr[key];
            }
            BigNum bigNum = MathAction(key, beginNum, compareLevel, expNum, defaultLevel);
            // Example: a curve value of 1000 with addPercent 0.15 gives floor(1000 × 1.15) = 1150.
            bigNum = BigMathTool.Flooring(bigNum * (1 + addPercent));
            TmpDataAddMgr[key] = bigNum;
            return bigNum;
        }
        else
        {
            // The first call does not record the percentage, so the next call always recomputes.
            BigNum value = MathAction(key, beginNum, compareLevel, expNum, defaultLevel);
            value = BigMathTool.Flooring(value * (1 + addPercent));
            TmpDataAddMgr.Add(key, value);
            return value;
        }
    }
    /// <summary>
    /// 伤害计算的新方法
    /// </summary>
    /// <param name="key"></param>
    /// <param name="baseNum"></param>
    /// <param name="addPercent"></param>
    /// <param name="isUpdate"></param>
    /// <returns></returns>
    public static BigNum MathActionDamage(string key, BigNum baseNum, BigNum addPercent, bool isUpdate = false)
    {
        // This shares TmpDataAddMgr and lastAddPercent with the percentage MathAction, so a key
        // must not be used by both.
        if (TmpDataAddMgr.ContainsKey(key))
        {
            // isUpdate forces a recompute, but the percentage is still recorded because the check
            // runs first.
            if (isSameAddPercent(key, addPercent) && !isUpdate)
            {
                return TmpDataAddMgr[key];
            }
            BigNum bigNum = BigMathTool.Flooring(baseNum * (1 + addPercent));
            TmpDataAddMgr[key] = bigNum;
            return bigNum;
        }
        else
        {
            BigNum value = BigMathTool.Flooring(baseNum * (1 + addPercent));
            TmpDataAddMgr.Add(key, value);
            return value;
        }
    }

    /// <summary>
    /// Returns true only when the key was seen before with an equal percentage. Otherwise it stores
    /// the new one and returns false.
    /// </summary>
    public static bool isSameAddPercent(string key, BigNum addPercent)
    {
        if (!lastAddPercent.ContainsKey(key))
        {
            lastAddPercent.Add(key, addPercent);
            return false;
        }
        else
        {
            if (addPercent != lastAddPercent[key])
            {
                lastAddPercent[key] = addPercent;
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="beginNum">初始值</param>
    /// <param name="compareLevel">当前级别</param>
    /// <param name="expNum">经验曲线</param>
    /// <param name="defaultLevel">默认级别</param>
    /// <returns></returns>
    public static BigNum MathAction(string key, BigNum beginNum, int compareLevel, BigNum expNum, int defaultLevel)
    {
        // The cached value is grown only by the levels gained since the last call. Example:
        // beginNum 100, expNum 1.1, default level 1, level 3 gives 110 and then 121. Only a
        // positive delta changes the value.
        int deltaLevel = GetLevelDelta(key, compareLevel, defaultLevel);
        if (TmpDataMgr.ContainsKey(key))
        {
            BigNum value = TmpDataMgr[key];
            if (deltaLevel == 0)
            {
                return value;
            }
            else
            {
                Log.Debug(key + "  " + compareLevel + "   " + defaultLevel);
                value = BigMathTool.PowFloor(value, expNum, deltaLevel);
                TmpDataMgr[key] = value;
                return value;
            }
        }
        else
        {
            BigNum value = BigMathTool.PowFloor(beginNum, expNum, deltaLevel);
            TmpDataMgr.Add(key, value);
            return value;
        }
    }

    /// <summary>
    /// 经验曲线算法,替换原来的算法，是为了缓存值
    /// </summary>
    /// <param name="key">经验曲线ID</param>
    /// <param name="compareLevel">当前级别</param>
    /// <param name="expNum">经验曲线</param>
    /// <param name="defaultLevel">默认级别</param>
    /// <returns></returns>
    public static BigNum MathAction_Damage(string key, int compareLevel, BigNum expNum, int defaultLevel = 1)
    {
        int deltaLevel = GetLevelDelta(key, compareLevel, defaultLevel);
        if (TmpDataMgr.ContainsKey(key))
        {
            BigNum value = TmpDataMgr[key];
            if (deltaLevel == 0)
            {
                return value;
            }
            else
            {
                Log.Debug(key + "  " + compareLevel + "   " + defaultLevel);
                // The growth base, kept to two decimals, is stored under key+key so the next delta
                // continues from it rather than from the level-scaled value.
                BigNum baseNum = TmpDataMgr[key+ key];
                baseNum = BigMathTool.PowFloorPonit(baseNum, expNum, deltaLevel);
                value = BigMathTool.Flooring(compareLevel * baseNum);
                TmpDataMgr[key] = value;
                TmpDataMgr[key + key] = baseNum;
                return value;
            }
        }
        else
        {
            // The base starts at 1 and is truncated to two decimals per level. Example: expNum 1.1
            // and delta 2 give a base of 1.21, and at level 3 the value is floor(3 × 1.21) = 3.
            BigNum baseNum = BigMathTool.PowFloor(expNum, deltaLevel);
            BigNum value = BigMathTool.Flooring(compareLevel * baseNum);
            Log.Debug(key + "  " + compareLevel + "   " + defaultLevel);
            TmpDataMgr.Add(key, value);
            TmpDataMgr.Add(key + key, baseNum);
            return value;
        }
    }

    public static int GetLevelDelta(string key, int compareLevel, int defaultLevel, bool isChange = true)
    {
        int deltaLevel = 0;
        // The first call for a key measures from defaultLevel and always records the level. Later
        // calls with isChange false only read the stored level.
        if (!lastLevel.ContainsKey(key))
        {
            deltaLevel = compareLevel - defaultLevel;
            lastLevel.Add(key, compareLevel);
        }
        else
        {
            deltaLevel = compareLevel - lastLevel[key];
            if (isChange)
            {
                lastLevel[key] = compareLevel;
            }
        }
        return deltaLevel;
    }
}
