/*
 * Declares stream readers, byte-backed expression sequences and expression node types whose
 * behaviour runs almost entirely through Dispatcher2.Invoke. Each member packs its receiver and
 * arguments into an object array, passes a fixed key, and casts the returned object to its
 * declared type. BaseStreamReader keeps the stream and buffer size, and ChunkedStreamReader
 * consumes two bytes before its first Advance. ByteSequence and ByteBlockSequence hold raw bytes
 * plus a loaded flag, and ExpressionList is the one type that builds its contents in visible code,
 * sizing its base collection before adding items.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ChunkedStreamReader : BaseStreamReader
{
    private int firstByte;
    private int secondByte;
    private bool endOfData;
    private bool isLast;

    internal ChunkedStreamReader(Stream stream, int bufferSize) : base(stream, bufferSize)
    {
        // Both header bytes are read before anything else, so the stream has moved past them when
        // Advance runs; Stream.ReadByte returns -1 at end of stream.
        this.firstByte = stream.ReadByte();
        this.secondByte = stream.ReadByte();
        // Only the second byte is tested against IntConstants.Mask(0), and firstByte is stored
        // unchecked. A failing test throws before Advance is reached.
        if (this.secondByte < IntConstants.Mask(0))
        {
            throw new EndOfStreamException();
        }
        // The constructor ignores the bool that Advance returns.
        this.Advance();
    }

    internal void SetState(bool state)
    {
        Dispatcher2.Invoke("\uE64F", new object[] { this, state });
    }

    private bool Advance()
    {
        return (bool) Dispatcher2.Invoke("\uE650", new object[] { this });
    }

    /// <summary>
    /// The cast unboxes the dispatcher's result, so it must be a boxed int; null or any other type
    /// throws at this cast.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        return (int) Dispatcher2.Invoke("\uE651", new object[] { this, buffer, offset, count });
    }

    public override int ReadByte()
    {
        return (int) Dispatcher2.Invoke("\uE652", new object[] { this });
    }
}

/// <summary>
/// Passes its bytes to ByteSequenceBase and resolves both node lists and templates through the
/// dispatcher, handing over the Input unchanged.
/// </summary>
internal sealed class TypeBinder : ByteSequenceBase
{
    public TypeBinder(byte[] data) : base(data)
    {
    }

    internal override ExpressionList ResolveNode(Input input)
    {
        return (ExpressionList) Dispatcher2.Invoke("\uE653", new object[] { this, input });
    }

    internal override Sequence ResolveTemplate(Input input)
    {
        return (Sequence) Dispatcher2.Invoke("\uE654", new object[] { this, input });
    }
}

/// <summary>
/// Keeps the byte array given at construction, and loaded starts false. Both fields are private, so
/// within this class only the dispatched members can reach them.
/// </summary>
internal sealed class ByteSequence : ExpressionList
{
    private byte[] data;
    private bool loaded;

    internal ByteSequence(byte[] data)
    {
        this.data = data;
    }

    private void Load()
    {
        Dispatcher2.Invoke("\uE655", new object[] { this });
    }

    public override ExprBase this[int index]
    {
        get
        {
            return (ExprBase) Dispatcher2.Invoke("\uE656", new object[] { this, index });
        }
    }

    public override IEnumerator GetEnumerator()
    {
        return (IEnumerator) Dispatcher2.Invoke("\uE657", new object[] { this });
    }

    public override int Count
    {
        get
        {
            return (int) Dispatcher2.Invoke("\uE658", new object[] { this });
        }
    }

    internal override void Accept(ObjectWriterBase writer)
    {
        Dispatcher2.Invoke("\uE659", new object[] { this, writer });
    }
}

/// <summary>
/// Same shape as ByteSequence but derived from Sequence, with its own dispatch key for each member.
/// </summary>
internal sealed class ByteBlockSequence : Sequence
{
    private byte[] data;
    private bool loaded;

    internal ByteBlockSequence(byte[] data)
    {
        this.data = data;
    }

    private void Load()
    {
        Dispatcher2.Invoke("\uE65A", new object[] { this });
    }

    public override ExprBase this[int index]
    {
        get
        {
            return (ExprBase) Dispatcher2.Invoke("\uE65B", new object[] { this, index });
        }
    }

    public override IEnumerator GetEnumerator()
    {
        return (IEnumerator) Dispatcher2.Invoke("\uE65C", new object[] { this });
    }

    public override int Count
    {
        get
        {
            return (int) Dispatcher2.Invoke("\uE65D", new object[] { this });
        }
    }

    internal override void Accept(ObjectWriterBase writer)
    {
        Dispatcher2.Invoke("\uE65E", new object[] { this, writer });
    }
}

/// <summary>
/// The stream is protected and readonly so derived readers can use it without replacing it.
/// ComputeLength and OnValidated are virtual, so a subclass may override the dispatched behaviour.
/// </summary>
internal abstract class BaseStreamReader : ReaderBase
{
    protected readonly Stream baseStream;
    private int bufferSize;

    internal BaseStreamReader(Stream stream, int bufferSize)
    {
        this.baseStream = stream;
        this.bufferSize = bufferSize;
    }

    internal virtual int ComputeLength()
    {
        return (int) Dispatcher2.Invoke("\uE65F", new object[] { this });
    }

    protected virtual void OnValidated(bool valid)
    {
        Dispatcher2.Invoke("\uE660", new object[] { this, valid });
    }
}

internal sealed class NamedValue
{
    private string value;
    private int index;

    /// <summary>
    /// The string is stored as given; IsEmpty and GetText both take their answer from the
    /// dispatcher.
    /// </summary>
    public NamedValue(string value)
    {
        this.value = value;
    }

    public bool IsEmpty
    {
        get
        {
            return (bool) Dispatcher2.Invoke("\uE661", new object[] { this });
        }
    }

    public string GetText()
    {
        return (string) Dispatcher2.Invoke("\uE662", new object[] { this });
    }
}

internal class ExpressionList : NodeCollectionBase
{
    /// <summary>
    /// Has no initializer here; the static constructor below runs its dispatched call once, before
    /// Empty or any other static member is first used.
    /// </summary>
    public static readonly ExpressionList Empty;

    public static ExpressionList FromEnumerable(NodeEnumerable items)
    {
        return (ExpressionList) Dispatcher2.Invoke("\uE663", new object[] { items });
    }

    public ExpressionList() : base(IntConstants.Mask(0))
    {
    }

    /// <summary>
    /// Sizes the base collection for exactly one element before adding it.
    /// </summary>
    public ExpressionList(ExprBase item) : base(IntConstants.Mask(1))
    {
        this.Add(item);
    }

    /// <summary>
    /// items.Length is evaluated in the base call, so a null array throws NullReferenceException
    /// before any Add. Items are added in array order.
    /// </summary>
    public ExpressionList(params ExprBase[] items) : base(items.Length)
    {
        for (int i = IntConstants.Mask(0); i < items.Length; i += IntConstants.Mask(1))
        {
            this.Add(items[i]);
        }
    }

    /// <summary>
    /// Capacity comes from items.Count, then elements are added in enumeration order.
    /// </summary>
    public ExpressionList(NodeEnumerable items) : base(items.Count)
    {
        foreach (ExprBase item in items)
        {
            this.Add(item);
        }
    }

    internal override void Accept(ObjectWriterBase writer)
    {
        Dispatcher2.Invoke("\uE664", new object[] { this, writer });
    }

    static ExpressionList()
    {
        Dispatcher2.Invoke("\uE665", new object[0]);
    }
}

/// <summary>
/// GetChildren hands the whole node to the dispatcher, since its four ChildRef fields and the
/// PairedNode are private and readonly.
/// </summary>
internal sealed class CompositeNode : ExprBase
{
    private readonly ChildRef first;
    private readonly ChildRef second;
    private readonly ChildRef third;
    private readonly ChildRef fourth;
    private readonly PairedNode pair;

    public override ExprResult GetChildren()
    {
        return (ExprResult) Dispatcher2.Invoke("\uE666", new object[] { this });
    }
}

internal sealed class SingleChildNode : ExprBase
{
    private readonly ChildRef child;

    public override ExprResult GetChildren()
    {
        return (ExprResult) Dispatcher2.Invoke("\uE667", new object[] { this });
    }
}

internal sealed class PairedNode : ExprBase
{
    private readonly Payload payload;
    private readonly ChildRef child;

    public override ExprResult GetChildren()
    {
        return (ExprResult) Dispatcher2.Invoke("\uE668", new object[] { this });
    }
}

internal sealed class ReferenceNode : ExprBase
{
    private KeyAlgorithm algorithm;
    private ExprRef reference;

    public override ExprResult GetChildren()
    {
        return (ExprResult) Dispatcher2.Invoke("\uE669", new object[] { this });
    }
}

/// <summary>
/// Pairs a ReferenceNode condition with two ExprRef branches, all reached only through the
/// dispatched GetChildren.
/// </summary>
internal sealed class TernaryNode : ExprBase
{
    private ReferenceNode condition;
    private ExprRef whenTrue;
    private ExprRef whenFalse;

    public override ExprResult GetChildren()
    {
        return (ExprResult) Dispatcher2.Invoke("\uE66A", new object[] { this });
    }
}
