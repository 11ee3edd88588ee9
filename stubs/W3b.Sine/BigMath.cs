// Stand-in for the W3b.Sine big-number library's BigMath helpers (Pow, Floor), written for this
// project's host from the game's callers.
using System;
using System.Numerics;

namespace W3b.Sine
{
    public static class BigMath
    {
        /// <summary>
        /// num^exponent, exact for exponent >= 0 (0^0 = 1); a negative exponent gives
        /// 1 / num^-exponent with BigNum's division precision.
        /// </summary>
        public static BigNum Pow(BigNum num, int exponent)
        {
            if (object.ReferenceEquals(num, null))
                throw new ArgumentNullException("num");
            if (exponent < 0)
            {
                if (exponent == int.MinValue)
                    throw new OverflowException("BigMath.Pow: exponent out of range");
                return BigNum.Divide(new BigNum(1), Pow(num, -exponent), BigNum.DivisionPlaces);
            }
            long scale = (long)num.Scale * exponent;
            if (scale > int.MaxValue)
                throw new OverflowException("BigMath.Pow: result has too many decimal places");
            return new BigNum(BigInteger.Pow(num.Mantissa, exponent), (int)scale);
        }

        /// <summary>The largest whole number not greater than num (toward negative infinity).</summary>
        public static BigNum Floor(BigNum num)
        {
            if (object.ReferenceEquals(num, null))
                throw new ArgumentNullException("num");
            if (num.Scale == 0)
                return num;
            BigInteger rem;
            BigInteger q = BigInteger.DivRem(num.Mantissa, BigInteger.Pow(10, num.Scale), out rem);
            if (rem.Sign < 0)
                q -= 1;
            return new BigNum(q, 0);
        }
    }
}
