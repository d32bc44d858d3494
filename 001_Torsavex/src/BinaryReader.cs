/*
 * A reader that holds a stream, a text encoding, a leave-open flag, a small byte buffer and a read
 * counter, and offers typed reads over that stream: booleans, bytes, integers, strings, dates and
 * byte arrays that carry their own length. Each read, and the disposal path, hands this instance
 * and any arguments to VirtualMachine.Invoke under a fixed numeric id, then casts the returned
 * object to the expected type. Only the constructors, ThrowEndOfStream and ResetReadCount run
 * directly in this class.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryReader : IDisposable
{
    private Stream stream;
    private Encoding encoding;
    private bool leaveOpen;
    private byte[] buffer;
    private int readCount;

    /// <summary>
    /// Static helper that throws EndOfStreamException, taking the exception's message from
    /// ProtectedStrings.
    /// </summary>
    internal static void ThrowEndOfStream() => throw new EndOfStreamException(ProtectedStrings.Get(47472));

    /// <summary>
    /// Resets readCount to a value from ProtectedConstants and touches neither the stream nor the
    /// buffer.
    /// </summary>
    internal void ResetReadCount() => this.readCount = ProtectedConstants.Get(0);

    public Stream BaseStream => (Stream)VirtualMachine.Invoke(5180153, null, this, null);

    /// <summary>
    /// Delegating constructor that fixes UTF-8 as the encoding and sets the leave-open flag by
    /// comparing a ProtectedConstants value with zero.
    /// </summary>
    public BinaryReader(Stream stream)
      : this(stream, Encoding.UTF8, ProtectedConstants.Get(0) != 0)
    {
    }

    public BinaryReader(Stream stream, Encoding encoding, bool leaveOpen)
    {
        // Both null checks run before any field is assigned, so a failed call never produces a
        // partly initialised reader.
        if (stream == null) throw new ArgumentNullException(ProtectedStrings.Get(49089));
        if (encoding == null) throw new ArgumentNullException(ProtectedStrings.Get(48679));
        this.stream = stream;
        this.encoding = encoding;
        this.leaveOpen = leaveOpen;
        // The buffer size comes from ProtectedConstants, not from any argument.
        this.buffer = new byte[ProtectedConstants.Get(12)];
    }

    protected void Dispose(bool disposing)
    {
        // The arguments are boxed into an object array in parameter order, the same packing every
        // method here that takes parameters uses.
        object[] args = new object[] { disposing };
        VirtualMachine.Invoke(5180519, null, this, args);
    }

    public void Dispose() => VirtualMachine.Invoke(5180780, null, this, null);

    public bool ReadBoolean() => (bool)VirtualMachine.Invoke(5178159, null, this, null);

    public long ReadLong(int byteCount)
    {
        object[] args = new object[] { byteCount };
        return (long)VirtualMachine.Invoke(5180933, null, this, args);
    }

    public byte ReadByte() => (byte)VirtualMachine.Invoke(5181555, null, this, null);

    public byte[] ReadBytes(int count)
    {
        object[] args = new object[] { count };
        return (byte[])VirtualMachine.Invoke(5196294, null, this, args);
    }

    public int ReadInt32() => (int)VirtualMachine.Invoke(5197494, null, this, null);

    public long ReadLong() => (long)VirtualMachine.Invoke(5189912, null, this, null);

    public ushort ReadShort() => (ushort)VirtualMachine.Invoke(5190514, null, this, null);

    public string ReadString() => (string)VirtualMachine.Invoke(5190701, null, this, null);

    public DateTime ReadDateTime() => (DateTime)VirtualMachine.Invoke(5191284, null, this, null);

    public DateTime ReadUtcDateTime() => (DateTime)VirtualMachine.Invoke(5191637, null, this, null);

    public DateTime ReadLocalDateTime() => (DateTime)VirtualMachine.Invoke(5191907, null, this, null);

    public uint ReadUInt32() => (uint)VirtualMachine.Invoke(5192424, null, this, null);

    public byte[] ReadByteArray() => (byte[])VirtualMachine.Invoke(5192789, null, this, null);

    private void FillBuffer(int count)
    {
        object[] args = new object[] { count };
        VirtualMachine.Invoke(5193214, null, this, args);
    }

    private long ReadRawLong(int byteCount)
    {
        object[] args = new object[] { byteCount };
        return (long)VirtualMachine.Invoke(5185670, null, this, args);
    }

    private int ReadInto(int offset, int count, int minimum)
    {
        object[] args = new object[] { offset, count, minimum };
        return (int)VirtualMachine.Invoke(5186119, null, this, args);
    }
}
