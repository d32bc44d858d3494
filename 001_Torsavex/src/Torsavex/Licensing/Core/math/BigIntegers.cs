/*
 * Converts a BigInteger to bytes and draws random BigIntegers uniformly in an inclusive range,
 * shifting the range down when min is large and using rejection sampling otherwise.
 */
using System;
using Torsavex.Licensing.core.math;
using Torsavex.Licensing.core.security;

namespace Torsavex.Licensing.core.math
{
    internal sealed class BigIntegers
    {
        private BigIntegers() { }

        public static byte[] AsByteArray(BigInteger value) => value.ToByteArray();

        /// <summary>Return a random BigInteger in the range [min, max].</summary>
        /// <returns>A random BigInteger.</returns>
        public static BigInteger CreateRandomInRange(BigInteger min, BigInteger max, SecureRandom random)
        {
            var comparison = min.CompareTo(max);
            // If min equals max, that single value is returned. If min is greater than max, an
            // ArgumentException is thrown.
            if (comparison >= 0)
            {
                if (comparison > 0)
                    throw new ArgumentException(Constants.MinGreaterThanMaxMessage);
                return min;
            }
            // For large min, the draw is made in [0, max-min] and then shifted. Example: min=100
            // (7 bits), max=120 (7 bits); 7 > 3, so the draw uses [0,20] plus 100.
            if (min.BitLength > max.BitLength / 2)
            {
                return CreateRandomInRange(BigInteger.Zero, max.Subtract(min), random).Add(min);
            }

            const int maxIterations = 1000;

            // Each try draws max.BitLength random bits and keeps the value only if it lies in
            // range.
            for (var iteration = 0; iteration < maxIterations; ++iteration)
            {
                var candidate = new BigInteger(max.BitLength, random);
                if (candidate.CompareTo(min) >= 0 && candidate.CompareTo(max) <= 0)
                {
                    return candidate;
                }
            }

            // After 1000 misses, the fallback draws k-1 bits, where k is the bit length of
            // max-min. The result is below 2^(k-1) ≤ max-min, so adding min stays in range.
            return new BigInteger(max.Subtract(min).BitLength - 1, random).Add(min);
        }
    }
}
