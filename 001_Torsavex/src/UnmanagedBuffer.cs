using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

/// <summary>Allows access to an unmanaged memory buffer.</summary>
internal sealed partial class UnmanagedBuffer
{
    /// <summary>
    /// Does not own the memory. The caller must keep the buffer alive and free it after this
    /// wrapper is no longer used.
    /// </summary>
    private readonly unsafe byte* pointer;
    private readonly long length;

    internal unsafe UnmanagedBuffer(IntPtr buffer, long length)
    {
        this.pointer = (byte*) buffer.ToPointer();
        this.length = length;
    }

    /// <summary>Gets the length of the buffer in bytes.</summary>
    internal long Length => this.length;

    /// <summary>Copies the specified structure to the buffer.</summary>
    /// <typeparam name="T">The type of the structure.</typeparam>
    /// <param name="item">The source structure.</param>
    /// <param name="offset">An offset in the buffer.</param>
    internal void WriteStructure<T>(T item, long offset) where T : struct
    {
        // Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed size.
        int size = Marshal.SizeOf(typeof(T));
        IntPtr memory = Marshal.AllocHGlobal(size);
        byte[] bytes = new byte[size];
        try
        {
            // Packs the struct into temporary unmanaged memory, copies it to a managed array, then
            // writes that array into the ring buffer.
            Marshal.StructureToPtr<T>(item, memory, gaohjexn.ioqrfqfw(2) != 0);
            Marshal.Copy(memory, bytes, gaohjexn.ioqrfqfw(1), size);
            qyqepexh(bytes, offset);
        }
        finally
        {
            // Freed in finally so that the temporary block does not leak if marshalling throws.
            Marshal.FreeHGlobal(memory);
        }
    }

    /// <summary>
    /// Copies a sequence of data from the specified source to the buffer, wrapping around at the end of the buffer.
    /// </summary>
    /// <param name="source">The source to copy from.</param>
    /// <param name="count">The number of bytes to copy.</param>
    /// <param name="destinationOffset">A starting offset in the destination buffer.</param>
    private unsafe void Write(
      byte* source,
      long count,
      long destinationOffset)
    {
        // A zero-byte write does nothing and leaves the offset untouched.
        if (count == gaohjexn.ioqrfqfw(1))
            return;
        // The offset wraps first. For example, with length 100, offset 250 becomes 50.
        this.LimitOffset(ref destinationOffset);
        // Writes only up to the end of the buffer. With length 100, offset 90 and count 30, this
        // first copy writes 10 bytes.
        long firstCount = System.Math.Min(this.Length - destinationOffset, count);
        System.Buffer.MemoryCopy((void*) source, (void*) (this.pointer + destinationOffset), firstCount, firstCount);
        long remaining = count - firstCount;
        bool wraps = remaining > gaohjexn.ioqrfqfw(1);
        if (wraps)
        {
            // The remainder continues at the start of the buffer. In the example, 20 bytes go to
            // offset 0. A count larger than the length would run past the buffer, so count must
            // not exceed Length.
            System.Buffer.MemoryCopy((void*) (source + firstCount), (void*) this.pointer, remaining, remaining);
        }
    }

    /// <summary>Limits an absolute position to the buffer length.</summary>
    /// <param name="offset">An absolute position.</param>
    internal void LimitOffset(ref long offset) => offset = offset % this.Length;
}
