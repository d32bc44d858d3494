using System;

internal sealed class TypedPair :
    CipherParameters
{
    private readonly CipherParameters _Primary;
    private readonly Flags            _Options;

    public TypedPair
        (
            CipherParameters _primary,
            Flags            _options
        )
    {
        if (_primary == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString("", 59297));
        } // if

        if (_options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString("", 59297));
        } // if

        _Primary = _primary;
        _Options = _options;
    } // constructor

    public Flags Options
    {
        get { return (Flags)Dispatcher2.Invoke("\uE4D3", new object[] { this }); }
    } // Options

    public CipherParameters Primary
    {
        get { return (CipherParameters)Dispatcher2.Invoke("\uE4D4", new object[] { this }); }
    } // Primary
} // TypedPair
