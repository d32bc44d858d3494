/*
 * Defines a NamedSymbol that also holds a required ForwardResult layout and can be built from an
 * EcPoint or a KeyAlgorithm; the Layout getter and the equality members go through
 * Dispatcher2.Invoke.
 */
using System;

internal sealed class IndexedSymbol : NamedSymbol
{
    private readonly ForwardResult layout;

    /// <summary>
    /// Takes its key from StringDecoder and otherwise behaves like the three-argument EcPoint
    /// constructor.
    /// </summary>
    public IndexedSymbol(ForwardResult layout, EcPoint point)
        : this(StringDecoder.Get("", 60220), layout, point)
    {
    }

    /// <summary>
    /// Passes IntConstants.Mask(0) != 0 as the base flag, where TypedSymbol passes Mask(1); layout
    /// is checked only after the base has checked key and point.
    /// </summary>
    public IndexedSymbol(string key, ForwardResult layout, EcPoint point)
        : base(key, IntConstants.Mask(0) != 0, point)
    {
        if (layout == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 62891));
        }

        this.layout = layout;
    }

    /// <summary>
    /// The base turns the algorithm into the stored point, so Point is set on this path as well.
    /// </summary>
    public IndexedSymbol(string key, ForwardResult layout, KeyAlgorithm algorithm)
        : base(key, IntConstants.Mask(0) != 0, algorithm)
    {
        if (layout == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 62891));
        }

        this.layout = layout;
    }

    public ForwardResult Layout
    {
        get { return (ForwardResult)Dispatcher2.Invoke("\uE4EB", new object[] { this }); }
    }

    // Comparison --------------------------------------------------------------------------- //
    public override bool Equals(object obj)
    {
        // Equals, MatchesLayout and GetHashCode all dispatch, so whether equal objects give equal
        // hashes depends on the invoked handlers.
        return (bool)Dispatcher2.Invoke("\uE4EC", new object[] { this, obj });
    }

    protected bool MatchesLayout(IndexedSymbol other)
    {
        return (bool)Dispatcher2.Invoke("\uE4ED", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4EE", new object[] { this });
    }
}
