/*
 * Wraps a block of unmanaged memory, given as a pointer and a length, and writes into it as a
 * ring. Positions are reduced modulo the length, and a write that runs past the end continues at
 * the start.
 */
using System;
using System.Runtime.InteropServices;

internal sealed partial class cjfovxkf
{
    private readonly unsafe byte* nllsemws;
    private readonly long nllsemwt;

    internal unsafe cjfovxkf(IntPtr buffer, long length)
    {
        this.nllsemws = (byte*)buffer.ToPointer();
        this.nllsemwt = length;
    }

    // 获取被封装的值 
    internal long tnvetkop
    {
        get { return this.nllsemwt; }
    }

    internal void kybhnkwp<T>(T value, long position) where T : struct
    {
        // Marshal.SizeOf gives the unmanaged size of T, which can differ from its managed size.
        // The struct is marshalled into temporary unmanaged memory, copied into a managed array
        // and passed on as bytes, and the temporary memory is freed even if marshalling throws.
        int size = Marshal.SizeOf(typeof(T));
        IntPtr pointer = Marshal.AllocHGlobal(size);
        byte[] bytes = new byte[size];

        try
        {
            Marshal.StructureToPtr(value, pointer, false);
            Marshal.Copy(pointer, bytes, 0, size);
            this.kybhnkwo(bytes, position);
        }
        finally
        {
            Marshal.FreeHGlobal(pointer);
        }
    }

    private unsafe void kybhnkwq(byte* source, long count, long position)
    {
        if (count == 0L)
            return;

        this.kybhnkwr(ref position);

        long firstPart, secondPart;
        // For example, with a length of 100, position 250 becomes 50, and writing 60 bytes puts 50
        // of them at offsets 50 to 99 and the remaining 10 at offsets 0 to 9.
        firstPart = Math.Min(this.tnvetkop - position, count);
        Buffer.MemoryCopy(source, this.nllsemws + position, firstPart, firstPart);
        secondPart = count - firstPart;

        if (secondPart > 0L)
            Buffer.MemoryCopy(source + firstPart, this.nllsemws, secondPart, secondPart);
    }

    internal void kybhnkwr(ref long position)
    {
        // The length must not be zero, because the modulo would then throw DivideByZeroException.
        position = position % tnvetkop;
    }
}
