/*
 * Copies managed data into a fixed native memory region of _length bytes, treating the region as
 * circular. WriteStructure marshals a struct into a temporary unmanaged block, copies that block
 * into a byte array, and passes the array to WriteBytes. WriteBytes reduces the offset modulo the
 * length, writes up to the region's end, and puts any remaining bytes at the start. The pointer is
 * used without ownership: nothing here frees it, and it must stay valid for as long as the writer
 * is in use.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Writes into a native memory region, wrapping around at its end.
    /// </summary>
    internal sealed partial class NativeMemoryWriter
    {
        private readonly unsafe byte* _ptr;
        private readonly long _length;

        internal unsafe NativeMemoryWriter(IntPtr ptr, long length)
        {
            _ptr = (byte*) ptr.ToPointer();
            _length = length;
        }

        internal long Length => _length;

        /// <summary>
        /// Writes a struct to memory at the given offset.
        /// </summary>
        internal void WriteStructure<T>(T structureValue, long offset) where T : struct
        {
            // The size comes from the type's marshaled layout, which can differ from its managed
            // size.
            var typeSize = Marshal.SizeOf(typeof(T));

            var ptrStruct = Marshal.AllocHGlobal(typeSize);
            var outputStruct = new byte[typeSize];
            try
            {
                // Passing false skips freeing old contents first, which fits here because
                // ptrStruct is a freshly allocated block.
                Marshal.StructureToPtr(structureValue, ptrStruct, false);
                Marshal.Copy(ptrStruct, outputStruct, 0, typeSize);
                WriteBytes(outputStruct, offset);
            }
            finally
            {
                // Runs even if marshaling or writing throws, so the temporary block is always
                // freed.
                Marshal.FreeHGlobal(ptrStruct);
            }
        }

        private unsafe void WriteBytes(byte* pSource, long dataLength, long offset)
        {
            long writeSize, remainingSize;
            if (dataLength == 0)
            {
                return;
            }

            // Makes the start offset lie within the region; for example, offset 250 in a 100-byte
            // region becomes 50.
            WrapPosition(ref offset);

            // Writes only as far as the end of the region. For example, 70 bytes at offset 50 in a
            // 100-byte region put 50 bytes at positions 50 to 99.
            writeSize = Math.Min(Length - offset, dataLength);
            Buffer.MemoryCopy(pSource, _ptr + offset, writeSize, writeSize);

            if ((remainingSize = dataLength - writeSize) <= 0)
            {
                return;
            }

            // The rest goes to the start of the region; continuing the example, the remaining 20
            // bytes land at positions 0 to 19.
            Buffer.MemoryCopy(pSource + writeSize, _ptr, remainingSize, remainingSize);
        }

        private unsafe void WriteBytes(byte[] source, long offset)
        {
            // The array is pinned so the garbage collector cannot move it while its pointer is
            // being copied from.
            fixed (byte* pSource = source)
            {
                WriteBytes(pSource, source.Length, offset);
            }
        }

        internal void WrapPosition(ref long position)
        {
            position %= Length;
        }
    }
}
