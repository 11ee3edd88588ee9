/*
 * Formats BigNum values as short strings with a unit suffix, turns strings into BigNum values
 * through a static cache, and repeats multiplications with truncation after each step. Every
 * formatting and rounding method works on the text from BigNum.ToString(): it splits on '.', then
 * trims or slices the digits. Formatting groups the integer digits in threes, and the number of
 * groups picks the suffix from M_AllUnitDes. The power helpers call GetPointValue or Flooring
 * after each multiplication, so every step starts from a truncated value.
 */
using System.Collections.Generic;
using UnityEngine;
using W3b.Sine;
using System.Text;

/// <summary>
/// 大数计算工具
/// </summary>
public class BigMathTool
{
    private static uint m_ChangeUnit = 1000;
    private static BigNum m_Unit = 1000;
    /// <summary>
    /// Digits per unit group; it drives the grouping in GetBigNumDes and BigNumToString.
    /// </summary>
    private static int m_UnitCount = 3;
    private static List<string> m_allUnitDes = null;
    /// <summary>
    /// Keyed by the exact input text, so "1000" and "1E3" are separate entries; nothing in this
    /// class removes entries.
    /// </summary>
    private static Dictionary<string, BigNum> _StringToBigNumDic = new Dictionary<string, BigNum>();
    /// <summary>
    /// 获取单位长度 abc...
    /// </summary>
    public static List<string> M_AllUnitDes
    {
        get
        {
            // Built on first use: index i is the suffix for i groups of three digits, so 0 is
            // empty and 1 to 4 are K, M, B, T.
            if (m_allUnitDes == null)
            {
                m_allUnitDes = new List<string>();
                m_allUnitDes.Add(string.Empty);
                m_allUnitDes.Add("K");
                m_allUnitDes.Add("M");
                m_allUnitDes.Add("B");
                m_allUnitDes.Add("T");

                ASCIIEncoding asc = new ASCIIEncoding();
                int tempInt = 97;
                // ASCII codes 97 to 122 are 'a' to 'z', giving the doubled suffixes "aa" to "zz"
                // at indices 5 to 30.
                for (; tempInt <= 122; tempInt++)
                {
                    byte[] tempBytes = new byte[] { (byte)tempInt };
                    string unit = asc.GetString(tempBytes);
                    m_allUnitDes.Add(unit + unit);
                }
                // Index 31, so 32 entries in all.
                m_allUnitDes.Add("Infinity");
            }
            return m_allUnitDes;
        }
    }
    /// <summary>
    /// double get 
    /// </summary>
    /// <param name="d"></param>
    public static string GetBigNumDes(double d)
    {
        // Formatting with "0" rounds away the fraction, so BigNum.Create receives a whole-number
        // string.
        return GetBigNumDes(BigNum.Create(d.ToString("0")));
    }
    /// <summary>
    /// string type
    /// </summary>
    /// <param name="str"></param>
    public static string GetBigNumDes(string str)
    {
        return GetBigNumDes(BigNum.Create(str));
    }

    /// <summary>
    /// 显示大数
    /// </summary>
    public static string GetBigNumDes(BigNum b)
    {
        // Only the integer part is shown; any fraction digits are discarded.
        string[] strArrays = b.ToString().Split('.');
        //去掉前面所有的0
        string str = RemoveStringStartZero(strArrays[0]);
        // For "1234567" (7 digits): intCount 2, intRemain 1, split at 1, giving "1" + "." + "23" +
        // "M" = "1.23M"; for "123456": intCount 2 becomes 1, split at 3, giving "123.45K".
        int intCount = str.Length / m_UnitCount;//整数单位的个数
        int intRemain = str.Length % m_UnitCount;//单位元素前面多出来的位数
        if (intRemain == 0)
        {
            intCount -= 1;
        }
        // Numbers of three digits or fewer, such as "999", come back without a suffix.
        if (intCount <= 0)//依旧	为整数
        {
            return str;
        }

        //截取小数点前面的值
        int splitPont = str.Length - intCount * m_UnitCount;
        string strValue = str.Substring(0, splitPont);
        //截取小数点后的值
        string strSplitValue = str.Substring(splitPont, 2);
        //没定义到的单位，则用e+n
        if (intCount < M_AllUnitDes.Count)
        {
            return strValue + "." + strSplitValue + M_AllUnitDes[intCount];
        }
        else
        {
            // The exponent is the number of digits moved, for example 32 groups give "e+96".
            return strValue + "." + strSplitValue + "e+" + intCount * m_UnitCount;
        }
    }

    /// <summary>
    /// 屏蔽到单位级别
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public static string BigNumToString(BigNum b)
    {
        // Same slicing as GetBigNumDes, but always in exponent form: "1234567" becomes "1.23E+6".
        string[] strArrays = b.ToString().Split('.');
        //去掉前面所有的0
        string str = RemoveStringStartZero(strArrays[0]);
        int intCount = str.Length / m_UnitCount;//整数单位的个数
        int intRemain = str.Length % m_UnitCount;//单位元素前面多出来的位数
        if (intRemain == 0)
        {
            intCount -= 1;
        }
        if (intCount <= 0)//依旧为整数
        {
            return str;
        }
        //截取小数点前面的值
        int splitPont = str.Length - intCount * m_UnitCount;
        string strValue = str.Substring(0, splitPont);
        //截取小数点后的值
        string strSplitValue = str.Substring(splitPont, 2);
        //没定义到的单位，则用e+n
        return strValue + "." + strSplitValue + "E+" + intCount * m_UnitCount;
    }

    public static string RemoveStringStartZero(string strValue)
    {
        int intbegin = 0;
        // If every character is '0', the loop never breaks, intbegin stays 0 and the string is
        // returned unchanged; an empty string gives an empty string.
        for (int i = 0; i < strValue.Length; i++)
        {
            if (strValue[i] != '0')
            {
                intbegin = i;
                break;
            }
        }
        return strValue.Substring(intbegin);
    }

    /// <summary>
    /// 字符串转大数，科学计数的字符串先转为整数
    /// </summary>
    /// <param name="value">目标字符串</param>
    /// <returns>转换后大数</returns>
    public static BigNum StringToBigNum(string value,bool bNeedCache = true)
    {
        //这里防止很多数再次重新创建
        if (_StringToBigNumDic.ContainsKey(value))
        {
            // A cached value is returned even when bNeedCache is false.
            return _StringToBigNumDic[value];
        }
        BigNum bn;
        // Only an uppercase "E" takes the double route, so such values keep only double precision;
        // a lowercase "e" goes straight to BigNum.Create.
        if (value.Contains("E"))   //科学计数
        {
            bn = BigNum.Create(double.Parse(value).ToString("0"));
        }
        else
        {
            bn = BigNum.Create(value);
        }
        if (bNeedCache)
        {
            _StringToBigNumDic.Add(value, bn);
        }
        return bn;
    }

    /// <summary>
    /// 字符串转大数，再做自身参数乘法
    /// </summary>
    /// <param name="value">目标字符串</param>
    /// <param name="bigNum">自身参数</param>
    /// <returns>转换后大数</returns>
    public static BigNum Multiply(string value, BigNum bigNum)
    {
        // false keeps one-off strings out of the cache while still reading any entry already
        // there.
        return StringToBigNum(value, false) * bigNum;
    }

    /// <summary>
    /// 字符串转大数，再做自身参数幂
    /// </summary>
    /// <param name="value">目标字符串</param>
    /// <param name="exponent">指数</param>
    /// <returns>转换后大数</returns>
    public static BigNum Pow(string value, int exponent)
    {
        return BigMath.Pow(StringToBigNum(value, false), exponent);
    }

    /// <summary>
    /// 大数幂，每次相乘后保留n位小数
    /// </summary>
    /// <param name="num">底数</param>
    /// <param name="exponent">指数</param>
    /// <param name="n">保留的小数位数</param>
    /// <returns>计算后大数</returns>
    public static BigNum PowFloor(BigNum num, int exponent, int n = 2)
    {
        // With exponent 0 or less the result is 1. For num 1.155 and n 2: step 1 gives "1.15",
        // then 1.155 × 1.15 = 1.32825, which becomes "1.32".
        BigNum bnBase = 1;
        for (int i = 0; i < exponent; i++)
        {
            bnBase = GetPointValue(num * bnBase,n);
        }
        return bnBase;
    }

    /// <summary>
    /// 初始值连乘大数，每次相乘后保留n位小数
    /// </summary>
    /// <param name="beginNum">初始值</param>
    /// <param name="num">乘数</param>
    /// <param name="exponent">次数</param>
    /// <param name="n">保留的小数位数</param>
    /// <returns>计算后大数</returns>
    public static BigNum PowFloorPonit(BigNum beginNum, BigNum num, int exponent, int n = 2)
    {
        // With exponent 0 or less, beginNum is returned as given.
        for (int i = 0; i < exponent; i++)
        {
            beginNum = GetPointValue(num * beginNum, n);
        }
        return beginNum;
    }

    /// <summary>
    /// 初始值连乘大数，每次相乘后向下取整
    /// </summary>
    /// <param name="beginNum">初始值</param>
    /// <param name="num">乘数</param>
    /// <param name="exponent">次数</param>
    /// <returns>计算后大数</returns>
    public static BigNum PowFloor(BigNum beginNum, BigNum num, int exponent)
    {
        for (int i = 0; i < exponent; i++)
        {
            // For beginNum 10, num 1.5, exponent 2: 15, then 22.5, which floors to 22.
            beginNum = Flooring(num * beginNum);
        }
        return beginNum;
    }

    /// <summary>
    /// 保留小数点后count位，如果不够count位，则不做处理
    /// </summary>
    /// <param name="num"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetPointValue(BigNum num, int count)
    {
        string str1 = num.ToString();
        var strs1= str1.Split('.');
        if (strs1.Length == 2)
        {
            string str2 = strs1[1];
            // Truncates rather than rounds: 3.14159 with count 2 gives "3.14"; with fewer digits
            // than count, all are kept. count must not be negative, or Substring throws.
            return strs1[0] + "." + str2.Substring(0, count < str2.Length ? count : str2.Length);
        }
        else
        {
            return num.ToString();
        }
    }

    /// <summary>
    /// 保留小数点后count位，如果不够count位，则不做处理
    /// </summary>
    /// <param name="num"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetPointValueZero(BigNum num, int count)
    {
        string str1 = num.ToString();
        var strs1 = str1.Split('.');
        if (strs1.Length == 2)
        {
            string str2 = strs1[1];
            return strs1[0] + "." + str2.Substring(0, count < str2.Length ? count : str2.Length);
        }
        else
        {
            // With no '.' in the text, the integer digits are reused after "0.0": 5 with count 2
            // gives "0.05", and 123 gives "0.012".
            if (num == 1)
            {
                return "1";
            }

            string str22 = strs1[0];
            return "0.0" + str22.Substring(0, count < str22.Length ? count : str22.Length);
        }
    }

    /// <summary>
    /// 向下取整
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static BigNum Flooring(BigNum num)
    {
        string str1 = num.ToString();
        var strs1 = str1.Split('.');
        // Both branches return the integer part, so the fraction is dropped: 22.5 gives 22.
        if (strs1.Length == 2)
        {
            string str2 = strs1[1];
            for (int i = 0; i < str2.Length; i++)
            {
                if (str2[i] != '0')
                {
                    return BigNum.Create(RemoveStringStartZero(strs1[0]));//这里要确保000.000=0 不是000,否则拿000会出error as index 0
                }
            }
        }
        return BigNum.Create(RemoveStringStartZero(strs1[0]));
    }

    /// <summary>
    /// 向上取整
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static BigNum Ceiling(BigNum num)
    {
        string str1 = num.ToString();
        var strs1 = str1.Split('.');
        if (strs1.Length == 2)
        {
            string str2 = strs1[1];
            for (int i = 0; i < str2.Length; i++)
            {
                // A 1 is added only if some fraction digit is non-zero: 2.01 gives 3, while 2.00
                // and 7 stay 2 and 7.
                if (str2[i] != '0')
                {
                    return BigNum.Create(RemoveStringStartZero(strs1[0])) + 1;//这里要确保000.000=0 不是000,否则拿000会出error as index 0
                }
            }
        }
        return BigNum.Create(RemoveStringStartZero(strs1[0]));
    }
}
