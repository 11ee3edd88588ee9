/*
 * Collects static helpers. The checks read the player's gold and level from the PlayerData
 * singleton, and the formatters turn BigNum and float values into display strings. The rest
 * convert lists, sum series, roll chances or sort lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using LitJson;
using W3b.Sine;

public class Utils
{
    public static bool IsEnoughGold(BigNum cost)
    {
        return BSingleton<PlayerData>.Instance.PlayerGold >= cost;
        
    }
    public static bool IsEnoughLevel(uint level)
    {
        return BSingleton<PlayerData>.Instance.PlayerLevel >= level;
    }
    public static bool IsEnough(BigNum cost,BigNum have)
    {
        return have >= cost;
    }
    public static void ButtonEnable( UIButton button,bool state)
    {
        button.isEnabled = state;
    }
    public static string ToPercent(BigNum value)
    {
        // The value is scaled by 100 and floored before formatting, so 0.1234 becomes 12 and then
        // gets the % sign appended.
        return BigMathTool.GetBigNumDes(BigMath.Floor(value * 100)) + "%";
    }
    public static string ToPercent(string str)
    {
        // Parses with the current culture and throws on text that is not a number; unlike the
        // BigNum overload, the result has no % sign.
        float fValue = float.Parse(str);
        fValue *= 100;
        return fValue.ToString();
    }
    public static void GameObjectActive( GameObject gameObject,bool state)
    {
        if (gameObject.activeSelf == state)
            return;
        gameObject.SetActive(state);
    }
    public static string KeepDot2(double num)
    {
        // Always gives two decimals: 3.14159 gives 3.14 and 2 gives 2.00.
        return num.ToString("0.00");
    }
    //获取玩家技能图片名称
    public static string GetPlayerSkillIconNameByType(uint type)
    {
        return "SkillType" + type.ToString();
    }
    //几率判定
    public static bool IsProbability(float rate)
    {
        // The integer overload of Random.Range gives 0 to 999, so rate 0 never passes and rate 1
        // or more always passes.
        float ran = UnityEngine.Random.Range(0, 1000); //从0-1000之间划分变量的区间，满足条件的随机数触发事件true
        if (ran < rate * 1000)
        {
            return true;
        }
        return false;
    }
    public static string ListToString(List<uint> list,string separator)
    {
        // Joins with the separator: 1, 2, 3 with "," gives 1,2,3, and an empty list gives an empty
        // string.
        string[] strList = new string[list.Count];
        int j = 0;
        foreach(var r in list)
        {
            strList[j] = r.ToString();
            j++;
        }
        return string.Join(separator, strList);
    }
    public static List<uint> StringToList(string str, char separator)
    {
        // Only the exact empty string returns an empty list. Null reaches Split and throws, and an
        // entry that is not a uint, such as one left by a trailing separator, makes uint.Parse
        // throw.
        if (str == string.Empty)
        {
            return new List<uint>();
        }

        string[] strings = str.Split(separator);
        uint[] array = Array.ConvertAll(strings, s => uint.Parse(s));
        return new List<uint>(array);
    }
    /// <summary>
    /// 等差数列求和
    /// 等差数列第n项的公式是An=A1+（n-1）d(d是公差)。
    /// 求和公式：（中心思想，首项加末项）
    //     前n项和=（A1+第n项）*n/2
    //       =（A1+A1+（n-1）d）*n/2
    //       =A1*n+（n-1）d*n/2(此为“倒序相加法”)
    //Sn=n(a1+an)/2
    //Sn=na1+n(n-1)d/2
    /// </summary>
    public static int SumOfGradeProgression(int a, int d, int n)
    {
        if (n == 0)
            return 0;
        // For a=2, d=3, n=4 this is 8 + 4*3*3/2 = 26, the sum of 2, 5, 8 and 11. n*(n-1) is always
        // even, so the integer division is exact, but the int product overflows for large inputs.
        return a * n + n * (n - 1) * d / 2;
    }
    /// <summary>
    /// 等比数列求和
    /// </summary>
    public static BigNum SumOfGeometricProgression(BigNum a, BigNum q, int n)
    {
        //a * (1-q^n)/1-q
        var q_pow = BigMath.Pow(q, n);
        // For a=1, q=2, n=3 this is 1*(1-8)/(1-2) = 7, that is 1+2+4; q equal to 1 makes the
        // divisor zero.
        var result = a * (1 - q_pow) / (1 - q);
        Debug.Log(result);
        return BigMathTool.Flooring(result);
    }

    public static void ListSort<T>(string field,string rule,List<T> list)
    {
        if (!string.IsNullOrEmpty(rule))
        {
            if (rule.ToLower() == "desc" || rule.ToLower() == "asc")
            {
                // A missing property or a value that is not a uint throws inside Sort; the
                // exception is caught and logged, and the list may be left partly reordered.
                try
                {
                    // The comparer reads the named property by reflection on every comparison and
                    // compares its value as a uint, ascending for asc and descending for desc in
                    // any letter case.
                    list.Sort(delegate (T info1, T info2)
                    {
                        Type t1 = info1.GetType();
                        Type t2 = info2.GetType();
                        PropertyInfo p1 = t1.GetProperty(field);
                        PropertyInfo p2 = t2.GetProperty(field);
                        return rule.ToLower().Equals("asc")
                            ? uint.Parse(p1.GetValue(info1, null).ToString()).CompareTo(uint.Parse(p2.GetValue(info2, null).ToString()))
                            : (uint.Parse(p2.GetValue(info2, null).ToString()).CompareTo(uint.Parse(p1.GetValue(info1, null).ToString())));
                    });
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
            }
            else
            {
                Debug.Log("ruls is wrong");
            }
        }
        else
        {
            Debug.Log("ruls is wrong");
        }
    }
}
