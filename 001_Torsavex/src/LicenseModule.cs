/*
 * Defines symbol types keyed by a normalized string and an EcPoint, where a KeyAlgorithm, if one
 * is given, is turned into the point by WrapDescriptor. TypedSymbol adds an EncodedText definition
 * to NamedSymbol, and FieldReference wraps an EcPoint with flags for ProxyBase. All properties,
 * comparisons and helpers forward to Dispatcher2.Invoke and cast the reply, so the constructors
 * are the only code here that reads or writes fields directly.
 */
using System;

internal sealed class FieldReference : ProxyBase
{
    private readonly EcPoint point;
    private readonly KeyAlgorithm algorithm;

    /// <summary>
    /// The base call reads point.Descriptor.Category before the body runs, so a null point fails
    /// there rather than in an argument check.
    /// </summary>
    public FieldReference(EcPoint point, Flags flags)
        : base(flags, point.Descriptor.Category)
    {
        this.point = point;
    }

    public EcPoint Parent
    {
        // Parent and Algorithm do not read the fields themselves; each passes this to
        // Dispatcher2.Invoke.
        get { return (EcPoint)Dispatcher2.Invoke("\uE4DD", new object[] { this }); }
    }

    public KeyAlgorithm Algorithm
    {
        get { return (KeyAlgorithm)Dispatcher2.Invoke("\uE4DE", new object[] { this }); }
    }
}

internal abstract class NamedSymbol : ComparableBase
{
    private readonly string key;
    private readonly EcPoint point;
    private readonly KeyAlgorithm algorithm;

    /// <summary>
    /// On this path only key and point are stored, and algorithm stays null.
    /// </summary>
    protected NamedSymbol(string key, bool isStatic, EcPoint point)
        : base(isStatic)
    {
        #region Sanity checks

        // The checks run before any field of this class is set, so a null key or point throws
        // ArgumentNullException and nothing is stored.
        if (key == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 62746));
        }

        if (point == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 60472));
        }

        #endregion

        // NormalizeKey runs before point is assigned, so its handler receives an instance whose
        // point field is still null.
        this.key = NormalizeKey(key);

        this.point = point;
    }

    protected NamedSymbol(string key, bool isStatic, KeyAlgorithm algorithm)
        : base(isStatic)
    {
        #region Sanity checks

        if (key == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 62746));
        }

        // A null algorithm throws here, before WrapDescriptor is reached.
        if (algorithm == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 61330));
        }

        #endregion

        this.key = NormalizeKey(key);

        // The point is derived through the static WrapDescriptor, so both constructors leave a
        // value in point, and this one also keeps the algorithm.
        point = WrapDescriptor(algorithm);
        this.algorithm = algorithm;
    }

    public string Scope
    {
        // Scope, Point and Algorithm each pass this to Dispatcher2.Invoke and cast the result
        // instead of returning the fields.
        get { return (string)Dispatcher2.Invoke("\uE4DF", new object[] { this }); }
    }

    public EcPoint Point
    {
        get { return (EcPoint)Dispatcher2.Invoke("\uE4E0", new object[] { this }); }
    }

    public KeyAlgorithm Algorithm
    {
        get { return (KeyAlgorithm)Dispatcher2.Invoke("\uE4E1", new object[] { this }); }
    }

    // Comparison ------------------------------------------------------------------ //
    public override bool Equals(object obj)
    {
        // Subclasses override Equals and GetHashCode again with their own keys, so these base
        // versions apply only when not overridden.
        return (bool)Dispatcher2.Invoke("\uE4E2", new object[] { this, obj });
    }

    protected bool IsEqualTo(NamedSymbol other)
    {
        return (bool)Dispatcher2.Invoke("\uE4E3", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4E4", new object[] { this });
    }

    // Private methods ------------------------------------------------------------- //
    private string NormalizeKey(string key)
    {
        return (string)Dispatcher2.Invoke("\uE4E5", new object[] { this, key });
    }

    /// <summary>
    /// Takes only the algorithm and no instance, which is why the constructor can call it while
    /// fields are still being set.
    /// </summary>
    internal static EcPoint WrapDescriptor(KeyAlgorithm algorithm)
    {
        return (EcPoint)Dispatcher2.Invoke("\uE4E6", new object[] { algorithm });
    }
}

/// <summary>
/// Pairs the base with a required EncodedText definition and passes Mask(1) where IndexedSymbol
/// passes Mask(0).
/// </summary>
internal sealed class TypedSymbol : NamedSymbol
{
    private readonly EncodedText definition;

    /// <summary>
    /// Uses the same StringDecoder call as IndexedSymbol's default constructor for its key.
    /// </summary>
    public TypedSymbol(EncodedText definition, EcPoint point)
        : this(StringDecoder.Get("", 60220), definition, point)
    {
    }

    public TypedSymbol(string key, EncodedText definition, EcPoint point)
        : base(key, IntConstants.Mask(1) != 0, point)
    {
        // Checked after the base constructor, so a null key, point or algorithm throws before a
        // null definition does.
        if (definition == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 57540));
        }

        this.definition = definition;
    }

    public TypedSymbol(string key, EncodedText definition, KeyAlgorithm algorithm)
        : base(key, IntConstants.Mask(1) != 0, algorithm)
    {
        if (definition == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 57540));
        }

        this.definition = definition;
    }

    public EncodedText Definition
    {
        // Definition, Equals, MatchesDefinition and GetHashCode all dispatch with this and cast
        // the reply.
        get { return (EncodedText)Dispatcher2.Invoke("\uE4E7", new object[] { this }); }
    }

    // Comparison --------------------------------------------------------------------------------- //
    public override bool Equals(object obj)
    {
        return (bool)Dispatcher2.Invoke("\uE4E8", new object[] { this, obj });
    }

    protected bool MatchesDefinition(TypedSymbol other)
    {
        return (bool)Dispatcher2.Invoke("\uE4E9", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4EA", new object[] { this });
    }
}
