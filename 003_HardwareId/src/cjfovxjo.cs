/*
 * Computes the 128-bit x64 variant of MurmurHash3 over a byte range and keeps the two 64-bit
 * halves, h1 and h2, as state. jvmwtohq and lwtjdume read the last result from that state as 16
 * bytes or as a Guid. lwtjdumd checks the range, runs ComputeHash, which rebuilds h1 and h2 from
 * the seed on every call, and returns the bytes. The seed is fixed for each instance: the
 * parameterless constructor picks it at random, so two such instances hash the same input
 * differently, and the other constructor takes it from the caller.
 */
using System;

internal sealed class cjfovxjo
{
    private uint seed;
    private ulong h1;
    private ulong h2;

    // 获取被封装的值 
    public byte[] jvmwtohq
    {
        get
        {
            // Before any hash has been computed both halves are zero, so this returns 16 zero
            // bytes.
            byte[] result = new byte[16];

            // 将源数据复制到目标 
            Array.Copy(BitConverter.GetBytes(this.h1), 0, result, 0, 8);
            // The byte order comes from BitConverter, so the layout follows the platform's
            // endianness.
            Array.Copy(BitConverter.GetBytes(this.h2), 0, result, 8, 8);
            return result;
        }
    }

    private static ulong c1 = (ulong)0x87c37b91114253d5L;
    private static ulong c2 = (ulong)0x4cf5ad432745937fL;

    public cjfovxjo()
    {
        Random random = new Random();
        byte[] bytes = new byte[4];
        random.NextBytes(bytes);
        // The four random bytes are read as a 32-bit seed, and negative values wrap to large
        // unsigned ones.
        this.seed = (uint)(BitConverter.ToInt32(bytes, 0));
    }

    public cjfovxjo(int seed)
    {
        this.seed = (uint)seed;
    }

    public byte[] lwtjdumd(byte[] buffer, int offset, int count)
    {
        if (buffer == null == true)
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 60882));
        if (offset < 0)
            throw new ArgumentOutOfRangeException();
        // Together with the next check this keeps offset + count inside the buffer; for example, a
        // 20-byte buffer with offset 8 allows a count of at most 12.
        if (count < 0 || count > buffer.Length)
            throw new ArgumentException();
        if (buffer.Length - count < offset)
            throw new ArgumentException();

        this.ComputeHash(buffer, offset, count);
        return this.jvmwtohq;
    }

    public System.Guid lwtjdume()
    {
        return new Guid(this.jvmwtohq);
    }

    private void ComputeHash(byte[] buffer, int offset, int count)
    {
        ulong k2 = default(ulong);
        // The input is consumed as 16-byte blocks, each read as two 64-bit words in platform byte
        // order, and the 0 to 15 leftover bytes are folded in by the switch below; for example, a
        // count of 37 gives 2 blocks and 5 tail bytes.
        int blockCount = count / 16;

        // Both halves restart from the seed, so each call hashes independently of earlier calls.
        this.h1 = this.seed;
        this.h2 = this.seed;
        for (int i = 0; i < blockCount; ++i)
        {
            ulong k1 = cjfovxjp.clhdwrjd(buffer, (offset + 8 * (2 * i + 0)));
            k2 = cjfovxjp.clhdwrjd(buffer, (offset + 8 * (2 * i + 1)));

            k1 *= c1;
            k1 = cjfovxjp.clhdwrjc(k1, 31);
            k1 *= c2;
            this.h1 ^= k1;
            this.h1 = cjfovxjp.clhdwrjc(this.h1, 27);
            this.h1 += this.h2;
            this.h1 = (this.h1 * 5) + 0x52dce729;

            k2 *= c2;
            k2 = cjfovxjp.clhdwrjc(k2, 33);
            k2 *= c1;
            this.h2 ^= k2;
            this.h2 = cjfovxjp.clhdwrjc(this.h2, 31);
            this.h2 += this.h1;
            this.h2 = (this.h2 * 5) + 0x38495ab5;
        }

        int tail = offset + blockCount * 16;
        ulong tailK1 = (ulong)0x00000000000000;
        ulong tailK2 = (ulong)0x00000000000000;

        // The cases fall through from the highest tail byte present down to the first. Tail bytes
        // 8 to 14 build tailK2, which is mixed into h2 at case 9, and bytes 0 to 7 build tailK1,
        // which is mixed into h1 at case 1. With 5 tail bytes, cases 5 to 1 run and h2 is left
        // untouched. The default case is never reached, because count & 15 is always between 0 and
        // 15.
        switch (count & 15)
        {
            case 15:
                tailK2 ^= (ulong)buffer[tail + 14] << 48;
                goto case 14;
            case 14:
                tailK2 ^= (ulong)buffer[tail + 13] << 40;
                goto case 13;
            case 13:
                tailK2 ^= (ulong)buffer[tail + 12] << 32;
                goto case 12;
            case 12:
                tailK2 ^= (ulong)buffer[tail + 11] << 24;
                goto case 11;
            case 11:
                tailK2 ^= (ulong)buffer[tail + 10] << 16;
                goto case 10;
            case 10:
                tailK2 ^= (ulong)buffer[tail + 9] << 8;
                goto case 9;
            case 9:
                tailK2 ^= (ulong)buffer[tail + 8];

                tailK2 *= c2;
                tailK2 = cjfovxjp.clhdwrjc(tailK2, 33);
                tailK2 *= c1;
                this.h2 ^= tailK2;
                goto case 8;
            case 8:
                tailK1 ^= (ulong)buffer[tail + 7] << 56;
                goto case 7;
            case 7:
                tailK1 ^= (ulong)buffer[tail + 6] << 48;
                goto case 6;
            case 6:
                tailK1 ^= (ulong)buffer[tail + 5] << 40;
                goto case 5;
            case 5:
                tailK1 ^= (ulong)buffer[tail + 4] << 32;
                goto case 4;
            case 4:
                tailK1 ^= (ulong)buffer[tail + 3] << 24;
                goto case 3;
            case 3:
                tailK1 ^= (ulong)buffer[tail + 2] << 16;
                goto case 2;
            case 2:
                tailK1 ^= (ulong)buffer[tail + 1] << 8;
                goto case 1;
            case 1:
                tailK1 ^= (ulong)buffer[tail];

                tailK1 *= c1;
                tailK1 = cjfovxjp.clhdwrjc(tailK1, 31);
                tailK1 *= c2;
                this.h1 ^= tailK1;
                break;
            case 0:
                break;
            default:
                throw new InvalidOperationException();
        }

        // Mixing in the length makes inputs that differ only by trailing zero bytes hash
        // differently, since a zero tail word leaves h1 and h2 unchanged.
        this.h1 ^= (ulong)count;
        this.h2 ^= (ulong)count;

        this.h1 += this.h2;
        this.h2 += this.h1;
        this.h1 = FinalMix(this.h1);
        this.h2 = FinalMix(this.h2);
        this.h1 += this.h2;

        this.h2 += this.h1;
    }

    private static ulong FinalMix(ulong value)
    {
        // Each shift-and-xor folds high bits into low ones and each multiply spreads them back
        // upward, so a change in any input bit spreads across the whole word.
        value ^= value >> 33;

        value *= (ulong)0xff51afd7ed558ccdL;
        value ^= value >> 33;
        value *= (ulong)0xc4ceb9fe1a85ec53L;
        value ^= value >> 33;
        return value;
    }
}
