// Stand-in for the W3b.Sine big-number library (BigNum, BigMath), written for this project's host
// from the game's callers: exact decimal numbers (a BigInteger mantissa with a count of decimal
// places), fractional division to a fixed number of places, plain-digit ToString.
using System;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace W3b.Sine
{
    /// <summary>
    /// An exact decimal number: value = mantissa / 10^scale, scale >= 0, kept normalized
    /// (no trailing zeros in the mantissa while scale > 0). Immutable.
    /// </summary>
    public class BigNum
    {
        /// <summary>Decimal places kept by division (the quotient is truncated toward zero).</summary>
        internal const int DivisionPlaces = 30;

        private readonly BigInteger mantissa;
        private readonly int scale;

        public BigNum(int value) : this(new BigInteger(value), 0)
        {
        }

        public BigNum(long value) : this(new BigInteger(value), 0)
        {
        }

        internal BigNum(BigInteger mantissa, int scale)
        {
            if (scale < 0)
            {
                mantissa *= BigInteger.Pow(10, -scale);
                scale = 0;
            }
            if (mantissa.IsZero)
            {
                scale = 0;
            }
            else
            {
                while (scale > 0)
                {
                    BigInteger rem;
                    BigInteger q = BigInteger.DivRem(mantissa, 10, out rem);
                    if (!rem.IsZero)
                        break;
                    mantissa = q;
                    scale--;
                }
            }
            this.mantissa = mantissa;
            this.scale = scale;
        }

        internal BigInteger Mantissa { get { return mantissa; } }
        internal int Scale { get { return scale; } }

        /// <summary>Zero.</summary>
        public static BigNum Create()
        {
            return new BigNum(BigInteger.Zero, 0);
        }

        /// <summary>
        /// Parses plain decimal text ("-12.5", "600", ".5"), also with an exponent ("1.5E+3").
        /// Surrounding white space is ignored; null or empty text gives 0.
        /// </summary>
        public static BigNum Create(string value)
        {
            return Parse(value);
        }

        private static BigNum Parse(string text)
        {
            if (text == null)
                return Create();
            string s = text.Trim();
            if (s.Length == 0)
                return Create();

            int i = 0;
            bool negative = false;
            if (s[i] == '-' || s[i] == '+')
            {
                negative = s[i] == '-';
                i++;
            }

            StringBuilder digits = new StringBuilder();
            int fractionDigits = 0;
            bool seenPoint = false;
            for (; i < s.Length; i++)
            {
                char c = s[i];
                if (c >= '0' && c <= '9')
                {
                    digits.Append(c);
                    if (seenPoint)
                        fractionDigits++;
                }
                else if (c == '.' && !seenPoint)
                {
                    seenPoint = true;
                }
                else
                {
                    break;
                }
            }
            if (digits.Length == 0)
                throw new FormatException("BigNum: not a number: \"" + text + "\"");

            long exponent = 0;
            if (i < s.Length)
            {
                if (s[i] != 'e' && s[i] != 'E')
                    throw new FormatException("BigNum: not a number: \"" + text + "\"");
                i++;
                bool expNegative = false;
                if (i < s.Length && (s[i] == '-' || s[i] == '+'))
                {
                    expNegative = s[i] == '-';
                    i++;
                }
                int expStart = i;
                for (; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c < '0' || c > '9')
                        throw new FormatException("BigNum: not a number: \"" + text + "\"");
                    exponent = exponent * 10 + (c - '0');
                    if (exponent > 100000000)
                        throw new FormatException("BigNum: exponent too large: \"" + text + "\"");
                }
                if (i == expStart)
                    throw new FormatException("BigNum: not a number: \"" + text + "\"");
                if (expNegative)
                    exponent = -exponent;
            }

            BigInteger m = BigInteger.Parse(digits.ToString(), NumberStyles.None, CultureInfo.InvariantCulture);
            if (negative)
                m = -m;
            return new BigNum(m, (int)(fractionDigits - exponent));
        }

        private static BigNum FromFloatingText(string text, double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                throw new OverflowException("BigNum: cannot represent " + text);
            return Parse(text);
        }

        // ---- conversions ----

        public static implicit operator BigNum(int value)
        {
            return new BigNum(value);
        }

        public static implicit operator BigNum(uint value)
        {
            return new BigNum(new BigInteger(value), 0);
        }

        public static implicit operator BigNum(long value)
        {
            return new BigNum(value);
        }

        /// <summary>Takes the float's shortest round-trip decimal text, so 0.1f is exactly 0.1.</summary>
        public static implicit operator BigNum(float value)
        {
            return FromFloatingText(value.ToString("R", CultureInfo.InvariantCulture), value);
        }

        /// <summary>Takes the double's shortest round-trip decimal text, so 0.01 is exactly 0.01.</summary>
        public static implicit operator BigNum(double value)
        {
            return FromFloatingText(value.ToString("R", CultureInfo.InvariantCulture), value);
        }

        public static implicit operator BigNum(decimal value)
        {
            return Parse(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Null text gives null; other text is parsed as by Create(string).</summary>
        public static implicit operator BigNum(string value)
        {
            if (value == null)
                return null;
            return Parse(value);
        }

        public static explicit operator string(BigNum value)
        {
            if (object.ReferenceEquals(value, null))
                return null;
            return value.ToString();
        }

        // ---- arithmetic ----

        private static void Align(BigNum a, BigNum b, out BigInteger ma, out BigInteger mb, out int scale)
        {
            scale = Math.Max(a.scale, b.scale);
            ma = a.scale == scale ? a.mantissa : a.mantissa * BigInteger.Pow(10, scale - a.scale);
            mb = b.scale == scale ? b.mantissa : b.mantissa * BigInteger.Pow(10, scale - b.scale);
        }

        private static void CheckOperands(BigNum a, BigNum b)
        {
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
                throw new ArgumentNullException(object.ReferenceEquals(a, null) ? "a" : "b", "BigNum operand is null");
        }

        public static BigNum operator +(BigNum a, BigNum b)
        {
            CheckOperands(a, b);
            BigInteger ma, mb;
            int s;
            Align(a, b, out ma, out mb, out s);
            return new BigNum(ma + mb, s);
        }

        public static BigNum operator -(BigNum a, BigNum b)
        {
            CheckOperands(a, b);
            BigInteger ma, mb;
            int s;
            Align(a, b, out ma, out mb, out s);
            return new BigNum(ma - mb, s);
        }

        public static BigNum operator *(BigNum a, BigNum b)
        {
            CheckOperands(a, b);
            return new BigNum(a.mantissa * b.mantissa, a.scale + b.scale);
        }

        /// <summary>
        /// Fractional division: the quotient is truncated toward zero after DivisionPlaces
        /// decimal places. Division by zero throws DivideByZeroException.
        /// </summary>
        public static BigNum operator /(BigNum a, BigNum b)
        {
            CheckOperands(a, b);
            return Divide(a, b, DivisionPlaces);
        }

        internal static BigNum Divide(BigNum a, BigNum b, int places)
        {
            if (b.mantissa.IsZero)
                throw new DivideByZeroException("BigNum: division by zero");
            // a/b = (ma * 10^sb) / (mb * 10^sa); scaled by 10^places before the integer division.
            BigInteger num = a.mantissa * BigInteger.Pow(10, b.scale + places);
            BigInteger den = b.mantissa * BigInteger.Pow(10, a.scale);
            return new BigNum(BigInteger.Divide(num, den), places);
        }

        // ---- comparison ----

        private static int Compare(BigNum a, BigNum b)
        {
            CheckOperands(a, b);
            BigInteger ma, mb;
            int s;
            Align(a, b, out ma, out mb, out s);
            return ma.CompareTo(mb);
        }

        public static bool operator ==(BigNum a, BigNum b)
        {
            if (object.ReferenceEquals(a, b))
                return true;
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
                return false;
            return a.mantissa == b.mantissa && a.scale == b.scale;
        }

        public static bool operator !=(BigNum a, BigNum b)
        {
            return !(a == b);
        }

        public static bool operator <(BigNum a, BigNum b)
        {
            return Compare(a, b) < 0;
        }

        public static bool operator <=(BigNum a, BigNum b)
        {
            return Compare(a, b) <= 0;
        }

        public static bool operator >(BigNum a, BigNum b)
        {
            return Compare(a, b) > 0;
        }

        public static bool operator >=(BigNum a, BigNum b)
        {
            return Compare(a, b) >= 0;
        }

        public override bool Equals(object obj)
        {
            BigNum other = obj as BigNum;
            return !object.ReferenceEquals(other, null) && this == other;
        }

        public override int GetHashCode()
        {
            // Values are normalized, so equal values have equal mantissa and scale.
            return mantissa.GetHashCode() * 31 + scale;
        }

        /// <summary>
        /// Plain decimal digits: optional leading '-', '.' only when there is a fraction, no
        /// trailing zeros, no exponent, no grouping; "0" for zero and "0.x" for |x| &lt; 1.
        /// </summary>
        public override string ToString()
        {
            string digits = BigInteger.Abs(mantissa).ToString(CultureInfo.InvariantCulture);
            string sign = mantissa.Sign < 0 ? "-" : string.Empty;
            if (scale == 0)
                return sign + digits;
            if (digits.Length <= scale)
                digits = new string('0', scale - digits.Length + 1) + digits;
            int point = digits.Length - scale;
            return sign + digits.Substring(0, point) + "." + digits.Substring(point);
        }
    }
}
