/*
 * The writing counterpart of the reader: it holds a stream, an encoding, a leave-open flag, a byte
 * buffer and a write counter. It offers Write overloads for booleans, bytes, shorts, ints, longs,
 * uints, strings and byte arrays, plus separate methods for length-carrying arrays and three
 * DateTime forms. Every write, Flush and both Dispose methods pass this instance and a boxed
 * argument array to VirtualMachine.Invoke under a fixed id. The constructors are the only code
 * here that runs directly.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryWriter : IDisposable
{
    private Stream stream;
    private Encoding encoding;
    private bool leaveOpen;
    private byte[] buffer;
    private int writeCount;

    /// <summary>
    /// Uses UTF-8 and sets the leave-open flag as ProtectedConstants.Get(0) != 0, matching the
    /// reader's single-argument constructor.
    /// </summary>
    public BinaryWriter(Stream stream) : this(stream, Encoding.UTF8, ProtectedConstants.Get(0) != 0)
    {
    }

    public BinaryWriter(Stream stream, Encoding encoding, bool leaveOpen)
    {
        // Both arguments are checked before any assignment, so an ArgumentNullException never
        // leaves a half-built writer.
        if (stream == null) throw new ArgumentNullException(ProtectedStrings.Get(47938));
        if (encoding == null) throw new ArgumentNullException(ProtectedStrings.Get(47948));
        this.stream = stream;
        this.encoding = encoding;
        this.leaveOpen = leaveOpen;
        // The buffer length comes from the same ProtectedConstants entry as the reader's buffer.
        this.buffer = new byte[ProtectedConstants.Get(12)];
    }

    protected void Dispose(bool disposing)
    {
        object[] args = new object[] { disposing };
        VirtualMachine.Invoke(5186460, null, this, args);
    }

    public void Dispose() => VirtualMachine.Invoke(5186928, null, this, null);

    public void Flush() => VirtualMachine.Invoke(5187111, null, this, null);

    public void Write(bool value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5187264, null, this, args);
    }

    /// <summary>
    /// Takes a byte count beside the value; this is the writing twin of the reader's ReadLong(int
    /// byteCount).
    /// </summary>
    public void Write(long value, int byteCount)
    {
        object[] args = new object[] { value, byteCount };
        VirtualMachine.Invoke(5187394, null, this, args);
    }

    public void Write(byte value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5187602, null, this, args);
    }

    /// <summary>
    /// Write(byte[]) and WriteByteArray go to different invoked routines, mirroring the reader's
    /// separate ReadBytes(count) and ReadByteArray().
    /// </summary>
    public void Write(byte[] value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5188188, null, this, args);
    }

    public void Write(short value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5188527, null, this, args);
    }

    public void Write(int value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5189232, null, this, args);
    }

    public void Write(long value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5195648, null, this, args);
    }

    public void Write(string value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5148028, null, this, args);
    }

    public void Write(uint value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5144827, null, this, args);
    }

    public void WriteByteArray(byte[] value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5159778, null, this, args);
    }

    public void WriteDateTime(DateTime value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5160415, null, this, args);
    }

    public void WriteUtcDateTime(DateTime value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5160628, null, this, args);
    }

    public void WriteLocalDateTime(DateTime value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5160896, null, this, args);
    }

    /// <summary>
    /// Private counterpart of the reader's ReadRawLong. The value and its byte count are packed in
    /// that order.
    /// </summary>
    private void WriteRawLong(long value, int byteCount)
    {
        object[] args = new object[] { value, byteCount };
        VirtualMachine.Invoke(5153698, null, this, args);
    }
}
