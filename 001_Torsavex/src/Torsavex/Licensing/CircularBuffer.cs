/*
 * Writes data into a fixed-size block of unmanaged memory at offsets that wrap at its end. Write
 * marshals a struct into a temporary unmanaged block, copies it to a byte array and passes that
 * with the offset to njeiwvkb; WriteBytes copies from a pointer in up to two pieces.
 */
using System;
using System.Runtime.InteropServices;
namespace Torsavex.Licensing
{
    internal sealed partial class CircularBuffer
    {
        private readonly unsafe byte* buffer;

        private readonly long size;

        /// <summary>
        /// Nothing here frees the memory; the caller owns it and must keep it valid while this
        /// object is in use.
        /// </summary>
        internal unsafe CircularBuffer(IntPtr memory, long size)
        {
            buffer = (byte*)memory.ToPointer();
            this.size = size;
        }

        internal long Size
        {
            get
            {
                return size;
            }
        }

        internal void Write<T>(T value, long offset) where T : struct
        {
            int num = Marshal.SizeOf(typeof(T));
            IntPtr intPtr = Marshal.AllocHGlobal(num);
            byte[] array = new byte[num];
            try
            {
                Marshal.StructureToPtr(value, intPtr, fDeleteOld: false);
                Marshal.Copy(intPtr, array, 0, num);
                njeiwvkb(array, offset);
            }
            finally
            {
                Marshal.FreeHGlobal(intPtr);
            }
        }

        private unsafe void WriteBytes(byte* source, long count, long offset)
        {
            long num;
            long num2;
            if (count == 0L)
            {
                return;
            }
            WrapOffset(ref offset);
            // Example: with Size 16, offset 12 and count 10, 4 bytes go to positions 12 to 15 and
            // the remaining 6 go to the start of the block.
            num = Math.Min(Size - offset, count);
            Buffer.MemoryCopy(source, buffer + offset, num, num);
            num2 = count - num;
            if (num2 > 0)
            {
                Buffer.MemoryCopy(source + num, buffer, num2, num2);
            }
        }

        internal void WrapOffset(ref long offset)
        {
            offset = offset % Size;
        }
    }
}
