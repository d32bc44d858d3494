using System;

internal sealed class ProxyNode : ProxyBase
{
    private readonly EncodedText _CacheId;
    private readonly int _Depth;

    public ProxyNode(
        EncodedText _cacheId,
        Flags       _flags,
        int         _qualityCheckLO,
        int         _qualityCheckHI
        ) : base(_flags, _qualityCheckLO)
    {
        _CacheId = _cacheId;
        _Depth   = _qualityCheckHI;
    } // constructor

    public EncodedText CacheId
    {
        get { return _CacheId; }
    } // CacheId

    public int Depth
    {
        get { return _Depth; }
    } // Depth

    public override bool Equals(object obj)
    {
        return (bool)Dispatcher2.Invoke("\uE4C4", new object[] { this, obj });
    }  // Equals

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4C5", new object[] { this });
    }  // GetHashCode
} // ProxyNode
