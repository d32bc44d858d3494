/// <summary>
/// Declares internal contracts for cipher, digest, checksum, token and frame engines, a binary
/// writer, a name provider and a family of sources built on IRootSource, plus an Interval pair and
/// several classes. The classes hold no logic of their own: each member packs the instance and any
/// arguments into an object array, passes it with a per-member string key to Dispatcher2.Invoke,
/// and casts the returned object to the member's type. The entry classes override Equals and
/// GetHashCode through that same route, so their equality depends wholly on what the dispatcher
/// returns.
/// </summary>
internal interface ICipherEngine
{
    string Name { get; }
    void Initialize(bool forEncryption, CipherParameters parameters);
    void ProcessByte(byte input);
    void ProcessBytes(byte[] input, int offset, int length);
    byte[] Finish();
    bool VerifySignature(byte[] signature);
    void Reset();
}

internal interface IDigestEngine
{
    string AlgorithmName { get; }
    void Initialize(bool forEncryption, CipherParameters parameters);
    int GetBlockSize();
    int SetPosition(int position);
    int Skip(int count);
    byte[] EncodeByte(byte input);
    int EncodeInto(byte input, byte[] output, int outputOffset);
    byte[] Decode(byte[] input);
    byte[] DecodeRange(byte[] input, int offset, int length);
    int DecodeInto(byte[] input, byte[] output, int outputOffset);
    int DecodeSpan(byte[] input, int offset, int length, byte[] output, int outputOffset);
    byte[] Flush();
    byte[] Complete(byte[] input);
    byte[] CompleteRange(byte[] input, int offset, int length);
    int Measure(byte[] output, int outputOffset);
    int MeasureInto(byte[] input, byte[] output, int outputOffset);
    int MeasureSpan(byte[] input, int offset, int length, byte[] output, int outputOffset);
    void Reset();
}

internal interface IDataSource
{
    void Subscribe(ProxyBase proxy);
    StateInfo GetState();
}

internal interface IChecksumEngine
{
    string Label { get; }
    int GetChecksum();
    int GetChecksumLength();
    void UpdateByte(byte input);
    void UpdateBytes(byte[] input, int offset, int length);
    int ProcessBlock(byte[] output, int offset);
    void ResetChecksum();
}

internal interface ITokenDecoder
{
    string Symbol { get; }
    void Initialize(bool forSigning, CipherParameters parameters);
    EncodedText[] Tokenize(byte[] input);
    bool TryMatch(byte[] message, EncodedText first, EncodedText second);
}

internal interface IBinaryWriter
{
    void Write(byte[] data);
    void Write(long value);
    void WriteSegment(byte[] data);
    void WriteSegment(byte[] data, int offset, int count);
}

internal interface IFrameProcessor
{
    void Bind(Flags flags);
    string Identifier { get; }
    int Process(byte[] buffer, int offset);
    int ProcessAll(byte[] buffer);
}

/// <summary>
/// Each source interface here extends IRootSource, so any of them can be passed where only
/// GetHandle is needed, and Unwrap hands back another IRootSource rather than a concrete type.
/// </summary>
internal interface IStreamSource : IRootSource
{
    System.IO.Stream OpenStream();
}

internal interface ISegmentSource : IRootSource
{
    IRootSource Unwrap();
}

internal interface IBufferedSource : IRootSource
{
    IRootSource Unwrap();
}

internal interface IIndexedSource : IRootSource
{
    int SlotCount { get; }
    IRootSource OpenSlot(int index, bool create);
}

internal interface IWrappedSource : IRootSource
{
    IRootSource Unwrap();
}

internal interface IRootSource
{
    ExprResult GetHandle();
}

internal interface INameProvider
{
    string GetName();
}

/// <summary>
/// Interval is a mutable struct with public fields, so assigning Start or End on a copy leaves the
/// original value unchanged.
/// </summary>
internal struct Interval
{
    public int Start;
    public int End;
}

/// <summary>
/// Only ReadByte and Read are overridden; every other stream member comes from ByteStreamBase
/// unchanged.
/// </summary>
internal sealed class ProxyStream : ByteStreamBase
{
    /// <summary>
    /// The cast unboxes to int, so a null result from the dispatcher throws NullReferenceException
    /// and any other boxed type throws InvalidCastException.
    /// </summary>
    public override int ReadByte()
    {
        return (int)
    Dispatcher2
        .Invoke("\uE411", new object[] { this });
    }
    /// <summary>
    /// Buffer, offset and count are passed through unchanged after the instance, and the count
    /// returned comes straight from the dispatcher.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        return (int)
    Dispatcher2
        .Invoke("\uE412", new object[] { this, buffer, offset, count });
    }
}

/// <summary>
/// Equals and GetHashCode both go to the dispatcher, so hash-based collections holding entries rely
/// on it giving equal hashes for entries it reports as equal.
/// </summary>
internal class EntryBase : ComparableBase
{
    public ChildGroup Group
    {
        get
        {
            return (ChildGroup)
        Dispatcher2
            .Invoke("\uE4AF", new object[] { this });
        }
    }

    public override bool Equals(object obj)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4B0", new object[] { this, obj });
    }

    /// <summary>
    /// Unlike Equals, this takes a typed EntryBase and is protected, so only derived classes can
    /// call it.
    /// </summary>
    protected bool IsSameEntry(EntryBase other)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4B1", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)
    Dispatcher2
        .Invoke("\uE4B2", new object[] { this });
    }
}

/// <summary>
/// ListEntry overrides the same members as EntryBase under its own keys, so calls on a ListEntry
/// reach the base keys only if the dispatcher routes there itself.
/// </summary>
internal sealed class ListEntry : EntryBase
{
    public EncodedText Items
    {
        get
        {
            return (EncodedText)
        Dispatcher2
            .Invoke("\uE4B9", new object[] { this });
        }
    }

    public override bool Equals(object obj)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4BA", new object[] { this, obj });
    }

    /// <summary>
    /// IsSameList is neither virtual nor an override; it adds a ListEntry-typed comparison beside
    /// the inherited IsSameEntry.
    /// </summary>
    protected bool IsSameList(ListEntry other)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4BB", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)
    Dispatcher2
        .Invoke("\uE4BC", new object[] { this });
    }
}

/// <summary>
/// SetEntry mirrors ListEntry member for member, differing only in the keys sent to the dispatcher
/// and the typed comparison it exposes.
/// </summary>
internal sealed class SetEntry : EntryBase
{
    public EncodedText Members
    {
        get
        {
            return (EncodedText)
        Dispatcher2
            .Invoke("\uE4BD", new object[] { this });
        }
    }

    public override bool Equals(object obj)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4BE", new object[] { this, obj });
    }

    protected bool IsSameSet(SetEntry other)
    {
        return (bool)
    Dispatcher2
        .Invoke("\uE4BF", new object[] { this, other });
    }

    /// <summary>
    /// As with the other hash overrides, a null result unboxed to int throws rather than yielding
    /// zero.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)
    Dispatcher2
        .Invoke("\uE4C0", new object[] { this });
    }
}
