/*
 * Holds a 32-bit seed and two 64-bit state fields, used for hashing byte ranges and deriving Guid
 * values. The seed comes either from RandomNumberGenerator or from the caller. ComputeHash,
 * NewGuid, Mix and SeedBytes forward to kqbemosj.uivysoxr with this instance, while Scramble is
 * static and can reach only the shared multiplier and increment.
 */
using System;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class SeededHash
    {
        private uint seed;
        private ulong high;
        private ulong low;

        public byte[] SeedBytes { get { return (byte[])kqbemosj.uivysoxr(3374021, null, this, null); } }

        public SeededHash()
        {
            var bytes = new byte[kqbemorz.uivysowx(14)];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            // BitConverter.ToUInt32 needs four bytes from the start index, so the random array
            // must reach that far or the call throws ArgumentException.
            seed = BitConverter.ToUInt32(bytes, kqbemorz.uivysowx(0));
        }

        public SeededHash(int seed)
        {
            // The cast is unchecked by default, so -1 becomes 4294967295 rather than throwing.
            this.seed = (uint)seed;
        }

        public byte[] ComputeHash(byte[] data, int offset, int count)
        {
            var args = new object[] { data, offset, count };
            return (byte[])kqbemosj.uivysoxr(3374524, null, this, args);
        }

        public Guid NewGuid()
        {
            return (Guid)kqbemosj.uivysoxr(3374248, null, this, null);
        }

        private void Mix(byte[] data, int offset, int count)
        {
            var args = new object[] { data, offset, count };
            kqbemosj.uivysoxr(3372932, null, this, args);
        }

        private static ulong multiplier = (ulong)kqbemorz.uivysowy(2);
        private static ulong increment = (ulong)kqbemorz.uivysowy(3);
        private static ulong Scramble(ulong value)
        {
            var args = new object[] { value };
            return (ulong)kqbemosj.uivysoxr(3372575, null, null, args);
        }
    }
}
