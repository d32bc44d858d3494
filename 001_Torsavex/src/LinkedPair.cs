using System;

internal class LinkedPair : ComparableBase
{
    private readonly EncodedText _L1ProcId;
    private readonly EncodedText _L2ProcId;

    public LinkedPair(
        bool        _isProcessorIdUnknown,
        EncodedText _l1ProcId,
        EncodedText _l2ProcId
        ) : base(_isProcessorIdUnknown)
    {
        if (_l1ProcId == null)
        {
            throw new ArgumentNullException("_l1ProcId");
        } // if

        if (_l2ProcId == null)
        {
            throw new ArgumentNullException("_l2ProcId");
        } // if

        if (_l1ProcId.Value <= IntConstants.Mask(0))
        {
            throw new ArgumentException("Invalid _l1_procId value. 1", "_l1ProcId");
        } // if

        if (_l2ProcId.Value <= IntConstants.Mask(0))
        {
            throw new ArgumentException("Invalid _l2_procId value. 1", "_l2ProcId");
        } // if

        _L1ProcId = _l1ProcId;
        _L2ProcId = _l2ProcId;
    } // constructor

    public EncodedText First
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4C6", new object[] { this }); }
    } // First

    public EncodedText Second
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4C7", new object[] { this }); }
    } // Second

    public override bool Equals(object obj)
    {
        return (bool)Dispatcher2.Invoke("\uE4C8", new object[] { this, obj });
    }  // Equals

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4C9", new object[] { this });
    }  // GetHashCode
} // LinkedPair
