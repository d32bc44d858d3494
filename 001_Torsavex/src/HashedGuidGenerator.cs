/*
 * Hashes a byte range into a 128-bit value held in two 64-bit halves, hl and hh, and exposes it as
 * bytes or a Guid. Update validates the range, then HashCore restarts both halves from the seed.
 * It mixes each full 16-byte block, folds in the 0–15 tail bytes, and finalises with the length
 * and Mix. Each Update starts over, so the result reflects only the last range passed.
 */
using System;
using Shashlik.Utils;

internal sealed class HashedGuidGenerator
{
    private uint seed;
    private ulong hl, hh;

    /// <summary>
    /// hl fills bytes 0–7 and hh bytes 8–15, each in the machine byte order BitConverter uses.
    /// </summary>
    public byte[] HashBytes
    {
        get
        {
            byte[] Result = new byte[16];
            Array.Copy(BitConverter.GetBytes(hl), 0, Result, 0, 8);
            Array.Copy(BitConverter.GetBytes(hh), 0, Result, 8, 8);
            return Result;
        }
    }

    /// <summary>
    /// The seed comes from an unseeded Random, so results for the same input differ between
    /// instances.
    /// </summary>
    public HashedGuidGenerator()
    {
        var random = new Random();
        var bytes = new byte[4];
        random.NextBytes(bytes);
        seed = (uint)BitConverter.ToInt32(bytes, 0);
    }

    public HashedGuidGenerator(int seed)
    {
        this.seed = (uint)seed;
    }

    public byte[] Update(
        byte[] data,
        int offset,
        int length)
    {
        if (data == null)
            throw new ArgumentNullException(StringTable3.GetString(7482));
        if (offset < 0)
            throw new ArgumentOutOfRangeException();
        if (length < 0 || length > data.Length)
            throw new ArgumentException();
        // Checks offset + length <= data.Length without adding, so large values cannot overflow;
        // for a 10-byte array, length 4 and offset 7 give 6 < 7, which throws.
        if (data.Length - length < offset)
            throw new ArgumentException();

        HashCore(data, offset, length);
        return HashBytes;
    }

    public Guid ToGuid()
    {
        return new Guid(HashBytes);
    }

    private void HashCore(
        byte[] data,
        int offset,
        int length)
    {
        var nblocks = length / 16;

        hl = seed;
        hh = seed;

        for (var i = 0; i < nblocks; ++i)
        {
            var i8 = offset + (i * 2) * 8;
            var k1 = data.GetUInt64(i8);
            var k2 = data.GetUInt64(i8 + 8);

            k1 *= C1;
            k1 = k1.RotateLeft(31);
            k1 *= C2;
            hl ^= k1;

            hl = hl.RotateLeft(27);
            hl += hh;
            hl = hl * 5 + 1390208809;

            k2 *= C2;
            k2 = k2.RotateLeft(33);
            k2 *= C1;
            hh ^= k2;

            hh = hh.RotateLeft(31);
            hh += hl;
            hh = hh * 5 + 944331445;
        }

        // The tail starts after the full blocks; for example, length 20 gives one block and a
        // 4-byte tail at offset + 16.
        var tail = offset + nblocks * 16;

        var k3 = 0UL;
        var k4 = 0UL;

        // Cases fall through downward. A tail of 9 or more bytes builds k4 from tail bytes 8–14
        // and mixes it into hh, then bytes 0–7 build k3 for hl. The default case is unreachable
        // because the mask yields 0–15.
        switch (length & 15)
        {
            case 15:
                k4 ^= (ulong)data[tail + 14] << 48;
                goto case 14;
            case 14:
                k4 ^= (ulong)data[tail + 13] << 40;
                goto case 13;
            case 13:
                k4 ^= (ulong)data[tail + 12] << 32;
                goto case 12;
            case 12:
                k4 ^= (ulong)data[tail + 11] << 24;
                goto case 11;
            case 11:
                k4 ^= (ulong)data[tail + 10] << 16;
                goto case 10;
            case 10:
                k4 ^= (ulong)data[tail + 9] << 8;
                goto case 9;
            case 9:
                k4 ^= data[tail + 8];
                k4 *= C2;
                k4 = k4.RotateLeft(33);
                k4 *= C1;
                hh ^= k4;
                goto case 8;

            case 8:
                k3 ^= (ulong)data[tail + 7] << 56;
                goto case 7;
            case 7:
                k3 ^= (ulong)data[tail + 6] << 48;
                goto case 6;
            case 6:
                k3 ^= (ulong)data[tail + 5] << 40;
                goto case 5;
            case 5:
                k3 ^= (ulong)data[tail + 4] << 32;
                goto case 4;
            case 4:
                k3 ^= (ulong)data[tail + 3] << 24;
                goto case 3;
            case 3:
                k3 ^= (ulong)data[tail + 2] << 16;
                goto case 2;
            case 2:
                k3 ^= (ulong)data[tail + 1] << 8;
                goto case 1;
            case 1:
                k3 ^= data[tail];
                k3 *= C1;
                k3 = k3.RotateLeft(31);
                k3 *= C2;
                hl ^= k3;
                break;

            case 0:
                break;

            default:
                throw new InvalidOperationException();
        }

        // Folding in the length keeps inputs that differ only by trailing zero bytes from hashing
        // alike.
        hl ^= (ulong)length;
        hh ^= (ulong)length;

        hl += hh;
        hh += hl;

        hl = Mix(hl);
        hh = Mix(hh);

        hl += hh;
        hh += hl;
    }

    /// <summary>
    /// Xor-shift and multiply rounds spread each input bit across the whole word.
    /// </summary>
    private static ulong Mix(
        ulong k)
    {
        k ^= k >> 33;
        k *= 0xff51afd7ed558ccdUL;
        k ^= k >> 33;
        k *= 0xc4ceb9fe1a85ec53UL;
        k ^= k >> 33;
        return k;
    }

    private static ulong C1 = 0x87c37b91114253d5UL,
        C2 = 0x4cf5ad432745937fUL;
}
