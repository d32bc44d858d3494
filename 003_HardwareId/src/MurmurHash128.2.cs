/*
 * Computes a 128-bit hash of a byte range, kept as two 64-bit lanes, h1 and h2, that both start
 * from the seed. HashCore mixes each full 16-byte block into both lanes and folds in the 1–15
 * leftover bytes. It then mixes in the length and finishes each lane with FinalMix. Hash returns
 * h1 followed by h2 as 16 bytes. Each ComputeHash call restarts from the seed, so results do not
 * build up across calls.
 */
using System;

internal sealed class MurmurHash128
{
    private uint seed;
    private ulong h1;
    private ulong h2;

    public byte[] Hash
    {
        get
        {
            // Bytes 0–7 hold h1 and bytes 8–15 hold h2, each in platform byte order from
            // BitConverter.
            byte[] result = new byte[16];
            Array.Copy(BitConverter.GetBytes(h1), 0, result, 0, 8);
            Array.Copy(BitConverter.GetBytes(h2), 0, result, 8, 8);
            return result;
        }
    }

    public MurmurHash128()
    {
        // The seed is random, so two default instances give different hashes for the same input;
        // the int constructor gives repeatable output.
        Random random = new Random();
        byte[] buffer = new byte[4];
        random.NextBytes(buffer);
        seed = (uint)BitConverter.ToInt32(buffer, 0);
    }

    public MurmurHash128(int seed)
    {
        this.seed = (uint)seed;
    }

    public byte[] ComputeHash(byte[] data, int offset, int count)
    {
        if (data == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 58689));
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0 || count > data.Length)
        {
            throw new ArgumentException();
        }
        // Rejects ranges that run past the end; for example, length 10, count 7 and offset 4 fail
        // because 10 − 7 = 3 < 4.
        if (data.Length - count < offset)
        {
            throw new ArgumentException();
        }
        HashCore(data, offset, count);
        return Hash;
    }

    public Guid ToGuid()
    {
        // Reflects the last computed state; before any ComputeHash call both lanes are zero, which
        // gives an all-zero Guid.
        return new Guid(Hash);
    }

    private void HashCore(byte[] data, int offset, int length)
    {
        int blocks = length / 16;
        h1 = seed;
        h2 = seed;

        for (int i = 0; i < blocks; i++)
        {
            ulong k1 = BitHelper.ReadUInt64(data, offset + 8 * (2 * i));
            ulong k2 = BitHelper.ReadUInt64(data, offset + 8 * (2 * i + 1));

            k1 *= C1;
            k1 = BitHelper.RotateLeft(k1, 31);
            k1 *= C2;
            h1 ^= k1;

            h1 = BitHelper.RotateLeft(h1, 27);
            h1 += h2;
            h1 = h1 * 5ul + 1390208809ul;

            k2 *= C2;
            k2 = BitHelper.RotateLeft(k2, 33);
            k2 *= C1;
            h2 ^= k2;

            h2 = BitHelper.RotateLeft(h2, 31);
            h2 += h1;
            h2 = h2 * 5ul + 944331445ul;
        }

        // For length 21, one block is processed, tail points 16 bytes past offset and remainder is
        // 5, so only tail1 is filled, from tail bytes 0–4.
        int tail = offset + blocks * 16;
        ulong tail1 = 0ul;
        ulong tail2 = 0ul;
        int remainder = length & 15;

        // Tail bytes 8–14 go into tail2 and then h2; the chain of >= tests adds each byte that is
        // present, from the highest down.
        if (remainder > 8)
        {
            if (remainder >= 15) tail2 ^= (ulong)data[tail + 14] << 48;
            if (remainder >= 14) tail2 ^= (ulong)data[tail + 13] << 40;
            if (remainder >= 13) tail2 ^= (ulong)data[tail + 12] << 32;
            if (remainder >= 12) tail2 ^= (ulong)data[tail + 11] << 24;
            if (remainder >= 11) tail2 ^= (ulong)data[tail + 10] << 16;
            if (remainder >= 10) tail2 ^= (ulong)data[tail + 9] << 8;
            tail2 ^= data[tail + 8];
            tail2 *= C2;
            tail2 = BitHelper.RotateLeft(tail2, 33);
            tail2 *= C1;
            h2 ^= tail2;
        }

        if (remainder > 0)
        {
            if (remainder >= 8) tail1 ^= (ulong)data[tail + 7] << 56;
            if (remainder >= 7) tail1 ^= (ulong)data[tail + 6] << 48;
            if (remainder >= 6) tail1 ^= (ulong)data[tail + 5] << 40;
            if (remainder >= 5) tail1 ^= (ulong)data[tail + 4] << 32;
            if (remainder >= 4) tail1 ^= (ulong)data[tail + 3] << 24;
            if (remainder >= 3) tail1 ^= (ulong)data[tail + 2] << 16;
            if (remainder >= 2) tail1 ^= (ulong)data[tail + 1] << 8;
            tail1 ^= data[tail];
            tail1 *= C1;
            tail1 = BitHelper.RotateLeft(tail1, 31);
            tail1 *= C2;
            h1 ^= tail1;
        }

        // Without the length, trailing zero bytes would leave the lanes unchanged; for example, an
        // empty input and a single zero byte would hash the same.
        h1 ^= (ulong)length;
        h2 ^= (ulong)length;

        h1 += h2;
        h2 += h1;

        h1 = FinalMix(h1);
        h2 = FinalMix(h2);

        h1 += h2;
        h2 += h1;
    }

    private static ulong FinalMix(ulong value)
    {
        value ^= value >> 33;
        value *= 18397679294719823053ul;
        value ^= value >> 33;
        value *= 14181476777654086739ul;
        value ^= value >> 33;
        return value;
    }

    private static ulong C1 = 9782798678568883157ul;
    private static ulong C2 = 5545529020109919103ul;
}
