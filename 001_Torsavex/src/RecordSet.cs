internal sealed class RecordSet : LinkedPair
{
    private readonly EncodedText _Name;
    private readonly EncodedText _Kind;
    private readonly EncodedText _Source;
    private readonly EncodedText _Destination;
    private readonly EncodedText _Head;
    private readonly EncodedText _Tail;

    public RecordSet(
        EncodedText _first,
        EncodedText _name,
        EncodedText _second,
        EncodedText _kind,
        EncodedText _source,
        EncodedText _destination,
        EncodedText _head,
        EncodedText _tail
        ) : base(IntConstants.Mask(1) != 0, _first, _second)
    {
        ValidateArgument(_name, StringDecoder.DecodeString("", 61162), StringDecoder.DecodeString("", 59605));
        ValidateArgument(_kind, StringDecoder.DecodeString("", 61169), StringDecoder.DecodeString("", 63727));
        ValidateArgument(_source, StringDecoder.DecodeString("", 62891), StringDecoder.DecodeString("", 58136));
        ValidateArgument(_destination, StringDecoder.DecodeString("", 63705), StringDecoder.DecodeString("", 57503));
        ValidateArgument(_head, StringDecoder.DecodeString("", 60984), StringDecoder.DecodeString("", 62485));
        ValidateArgument(_tail, StringDecoder.DecodeString("", 59882), StringDecoder.DecodeString("", 63421));

        _Name        = _name;
        _Kind        = _kind;
        _Source      = _source;
        _Destination = _destination;
        _Head        = _head;
        _Tail        = _tail;
    } // constructor

    public EncodedText Name
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CA", new object[] { this }); }
    } // Name

    public EncodedText Kind
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CB", new object[] { this }); }
    } // Kind

    public EncodedText Source
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CC", new object[] { this }); }
    } // Source

    public EncodedText Destination
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CD", new object[] { this }); }
    } // Destination

    public EncodedText Head
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CE", new object[] { this }); }
    } // Head

    public EncodedText Tail
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4CF", new object[] { this }); }
    } // Tail

    public override bool Equals(object obj)
    {
        return (bool)Dispatcher2.Invoke("\uE4D0", new object[] { this, obj });
    }  // Equals

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4D1", new object[] { this });
    }  // GetHashCode

    private static void ValidateArgument(EncodedText _value, string _message, string _paramName)
    {
        Dispatcher2.Invoke("\uE4D2", new object[] { _value, _message, _paramName });
    } // ValidateArgument
} // RecordSet
