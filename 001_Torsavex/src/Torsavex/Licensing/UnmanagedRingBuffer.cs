/*
 * Treats a fixed-length block of unmanaged memory as a circular byte buffer. Write marshals a
 * struct to bytes and hands them to ewinttbr, and WriteBytes wraps the position and splits any
 * copy that runs past the end. The constructor only stores the pointer, so the caller's memory
 * must outlive the buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal sealed partial class UnmanagedRingBuffer
    {
        private readonly unsafe byte* pointer;
        private readonly long length;

        internal unsafe UnmanagedRingBuffer(IntPtr ptr, long length)
        {
            pointer = (byte*)ptr.ToPointer();
            this.length = length;
        }

        internal long Length { get { return length; } }

        internal void Write<T>(T value, long position) where T : struct
        {
            var size = Marshal.SizeOf(typeof(T));
            // StructureToPtr writes only to unmanaged memory, so a temporary block is needed. The
            // finally block frees it even if marshaling or the handoff throws.
            var ptr = Marshal.AllocHGlobal(size);
            var arr = new byte[size];
            try
            {
                Marshal.StructureToPtr(value, ptr, false);
                Marshal.Copy(ptr, arr, kqbemorz.uivysowx(0), size);
                ewinttbr(arr, position);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        private unsafe void WriteBytes(byte* source, long count, long position)
        {
            if (count == kqbemorz.uivysowx(0)) return;
            WrapPosition(ref position);
            // Example: with Length 10, position 23 wraps to 3, and a count of 9 gives firstPart 7
            // for offsets 3 to 9 and a remainder of 2 bound for the buffer start.
            long firstPart = Math.Min(Length - position, count);
            long remainder = count - firstPart;
            Buffer.MemoryCopy(source, pointer + position, firstPart, firstPart);
            if (remainder > kqbemorz.uivysowx(0))
            {
                Buffer.MemoryCopy(source + firstPart, pointer, remainder, remainder);
            }
        }

        internal void WrapPosition(ref long position)
        {
            // Length must not be zero, because the modulo would throw DivideByZeroException.
            position = position % Length;
        }
    }
}
