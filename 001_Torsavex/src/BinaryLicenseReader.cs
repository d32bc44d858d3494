/// <summary>
/// Holds a stream, a text encoding, a leave-open flag, and a byte buffer with a position into it.
/// Every reading, disposal and buffer member hands its work to Dispatcher2.Invoke under its own key
/// string. Instance members put the reader first in an object array, followed by their own
/// arguments in declaration order, and cast the returned object to their result type. Only the
/// constructors do their work here: they check the arguments and set up the fields that the
/// dispatched members reach through the reader instance.
/// </summary>
internal sealed class BinaryLicenseReader : System.IDisposable {
    private System.IO.Stream stream;
    private System.Text.Encoding encoding;
    private bool leaveOpen;
    private byte[] buffer;
    private int bufferPosition;
    public System.IO.Stream BaseStream {
        get {
            string key = "\uE2C4";
            object[] args = new object[1];
            args[0] = this;
            // The cast throws InvalidCastException if the dispatched call returns something other
            // than a Stream; a null result passes through as null.
            return (System.IO.Stream)Dispatcher2.Invoke(key, args);
        }
    }
    /// <summary>
    /// Chains to the full constructor with UTF-8. The leave-open flag is computed as
    /// IntConstants.Mask(0) != 0, so it depends on what Mask returns for zero.
    /// </summary>
    public BinaryLicenseReader(System.IO.Stream stream) : this(stream, System.Text.Encoding.UTF8, IntConstants.Mask(0) != 0) {
    }
    public BinaryLicenseReader(System.IO.Stream stream, System.Text.Encoding encoding, bool leaveOpen) {
        // Both null checks run before any field is set, so a rejected call leaves no partly built
        // reader. The parameter name given to each exception comes from StringDecoder.
        if (stream == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString("", 63411));
        }
        if (encoding == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString("", 58556));
        }
        this.stream = stream;
        this.encoding = encoding;
        this.leaveOpen = leaveOpen;
        // The buffer length is IntConstants.Mask(48). The dispatched reads reach the buffer and
        // bufferPosition through the reader passed as their first argument.
        this.buffer = new byte[IntConstants.Mask(48)];
    }
    protected void Dispose(bool disposing) {
        string key = "\uE2C5";
        object[] args = new object[2];
        args[0] = this;
        args[1] = disposing;
        // Nothing is returned; the disposing flag is boxed and passed after the reader.
        Dispatcher2.Invoke(key, args);
    }
    public void Dispose() {
        string key = "\uE2C6";
        object[] args = new object[1];
        args[0] = this;
        Dispatcher2.Invoke(key, args);
    }
    internal static void Reset() {
        string key = "\uE2C7";
        object[] args = new object[0];
        // Static, so an empty argument array is passed and no reader instance is involved.
        Dispatcher2.Invoke(key, args);
    }
    internal void Compact() {
        string key = "\uE2C8";
        object[] args = new object[1];
        args[0] = this;
        Dispatcher2.Invoke(key, args);
    }
    public bool IsEndOfStream() {
        string key = "\uE2C9";
        object[] args = new object[1];
        args[0] = this;
        // Unboxing to bool throws NullReferenceException if the dispatched call returns null, and
        // InvalidCastException for any other boxed type. The same holds for each value-type read
        // below.
        return (bool)Dispatcher2.Invoke(key, args);
    }
    public long ReadInt64Bits(int bitCount) {
        string key = "\uE2CA";
        object[] args = new object[2];
        args[0] = this;
        // bitCount is passed through unchanged, with no range check here.
        args[1] = bitCount;
        return (long)Dispatcher2.Invoke(key, args);
    }
    public byte ReadByte() {
        string key = "\uE2CB";
        object[] args = new object[1];
        args[0] = this;
        return (byte)Dispatcher2.Invoke(key, args);
    }
    public byte[] ReadBytes(int count) {
        string key = "\uE2CC";
        object[] args = new object[2];
        args[0] = this;
        args[1] = count;
        return (byte[])Dispatcher2.Invoke(key, args);
    }
    public long ReadInt64() {
        string key = "\uE2CD";
        object[] args = new object[1];
        args[0] = this;
        return (long)Dispatcher2.Invoke(key, args);
    }
    public ushort ReadUInt16() {
        string key = "\uE2CE";
        object[] args = new object[1];
        args[0] = this;
        return (ushort)Dispatcher2.Invoke(key, args);
    }
    public string ReadString() {
        string key = "\uE2CF";
        object[] args = new object[1];
        args[0] = this;
        return (string)Dispatcher2.Invoke(key, args);
    }
    public System.DateTime ReadDateTime() {
        string key = "\uE2D0";
        object[] args = new object[1];
        args[0] = this;
        return (System.DateTime)Dispatcher2.Invoke(key, args);
    }
    public System.DateTime ReadDateTimeUtc() {
        string key = "\uE2D1";
        object[] args = new object[1];
        args[0] = this;
        return (System.DateTime)Dispatcher2.Invoke(key, args);
    }
    public uint ReadUInt32() {
        string key = "\uE2D2";
        object[] args = new object[1];
        args[0] = this;
        return (uint)Dispatcher2.Invoke(key, args);
    }
    public byte[] ReadRemaining() {
        string key = "\uE2D3";
        object[] args = new object[1];
        args[0] = this;
        return (byte[])Dispatcher2.Invoke(key, args);
    }
    private void EnsureBuffered(int count) {
        string key = "\uE2D4";
        object[] args = new object[2];
        args[0] = this;
        args[1] = count;
        Dispatcher2.Invoke(key, args);
    }
    private long ReadPacked(int bitCount) {
        string key = "\uE2D5";
        object[] args = new object[2];
        args[0] = this;
        args[1] = bitCount;
        return (long)Dispatcher2.Invoke(key, args);
    }
    private int FillBuffer(int offset, int start, int count) {
        string key = "\uE2D6";
        object[] args = new object[4];
        args[0] = this;
        args[1] = offset;
        args[2] = start;
        args[3] = count;
        // The three ints go in the order offset, start, count after the reader, and the int result
        // is unboxed from the returned object.
        return (int)Dispatcher2.Invoke(key, args);
    }
}
