/*
 * Writes bytes or marshalled structs into a fixed unmanaged memory region that is treated as a
 * ring, so a write that runs past the end continues at the start. The constructor captures the raw
 * pointer and the capacity. WriteStruct marshals a value into a temporary unmanaged block, copies
 * it to a managed array and passes that array to Write. WriteCore does the pointer copy after
 * Normalize reduces the position modulo the capacity.
 */
using System;
using System.Runtime.InteropServices;

////ReSharper disable CheckNamespace
////ReSharper disable UnusedMethodReturnValue.Global 
////ReSharper disable UnusedMember.Global
namespace Shashlik.Utils
{
    /// <summary>
    /// 安全写入
    /// </summary>
    internal sealed unsafe partial class CircularBufferWriter
    {
        private readonly byte* _buffer;
        private readonly long  _capacity;
        internal unsafe CircularBufferWriter(IntPtr buffer, long capacity)
        {
            _buffer   = (byte*)buffer.ToPointer();
            _capacity = capacity;
        }

        internal long Capacity
        {
            get { return _capacity; }
        }

        internal void WriteStruct<T>(T value, long position)
            where T : struct
        {
            var    size   = Marshal.SizeOf(typeof(T));
            IntPtr ptr    = Marshal.AllocHGlobal(size);
            var    bytes  = new byte[size];
            try
            {
                // The false argument skips cleanup of the previous contents of the block, which
                // was just allocated and holds nothing yet.
                Marshal.StructureToPtr(value, ptr, false);
                Marshal.Copy(ptr, bytes, 0, size);
                Write(bytes, position);
            }
            finally
            {
                // The free happens in finally so the temporary block is released even if the copy
                // or the write throws.
                Marshal.FreeHGlobal(ptr);
            }
        }

        private unsafe void WriteCore(byte* source, long length, long position)
        {
            if (length == 0)
                return;
            
            Normalize(ref position);

            // With capacity 100, position 250 normalizes to 50. A length of 70 then gives
            // firstLength 50, which fills up to the end, and the remaining 20 bytes are written at
            // offset 0.
            long firstLength = Math.Min(Capacity - position, length);
            Buffer.MemoryCopy(source, _buffer + position, firstLength, firstLength);
            long remaining = length - firstLength;
            if (remaining <= 0)
                return;
            Buffer.MemoryCopy(source + firstLength, _buffer, remaining, remaining);
        }

        internal void Normalize(ref long position)
        {
            position = position % Capacity;
        }
    }
}
