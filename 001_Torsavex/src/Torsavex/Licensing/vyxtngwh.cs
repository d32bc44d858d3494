/*
 * Helpers for vyxtngxa values: one returns the array from ittwmbsb, and monlnqfr draws a random
 * vyxtngxa using aRand, bounded by aNum and aLength.
 */
using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Class holds helper methods for @see vyxtngxa class.
    /// </summary>
    internal sealed class vyxtngwh
    {

        private vyxtngwh()
        {
        }

        public static byte[] monlnqfq(vyxtngxa anNum)
        {
            return anNum.ittwmbsb();
        }

        public static vyxtngxa monlnqfr(vyxtngxa aNum, vyxtngxa aLength, vyxtngyd aRand)
        {
            // The sign of ittwmbqo decides the case: positive throws, zero returns aNum unchanged,
            // negative goes on to the random draw.
            int i = aNum.ittwmbqo(aLength);
            if (i >= 0)
            {
                if (i > 0)
                    throw new ArgumentException("input must be less than length");
                return aNum;
            }
            // When aNum's bit count exceeds half of aLength's, the draw recurses with hbjvrtqe and
            // aLength.ittwmbry(aNum) and then applies ittwmbqh with aNum.
            if (aNum.xnsfwwqz > (aLength.xnsfwwqz / 2))
                return monlnqfr(vyxtngxa.hbjvrtqe, aLength.ittwmbry(aNum), aRand).ittwmbqh(aNum);
            // Draws values of aLength's bit count and keeps the first one that ittwmbqo ranks at
            // or above aNum and at or below aLength, with at most 1000 tries.
            for (int index = 0; index < 1000; ++index)
            {
                vyxtngxa temp = new vyxtngxa(aLength.xnsfwwqz, aRand);
                if (temp.ittwmbqo(aNum) >= 0 && temp.ittwmbqo(aLength) <= 0)
                    return temp;
            }
            // After 1000 misses, draws one value one bit shorter than aLength.ittwmbry(aNum) and
            // applies ittwmbqh with aNum.
            return new vyxtngxa(aLength.ittwmbry(aNum).xnsfwwqz - 1, aRand).ittwmbqh(aNum);
        }
    }
}
