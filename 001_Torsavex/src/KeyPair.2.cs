using System;

internal sealed class KeyPair
{
    #region Data member

    internal KeyHeader  Provider;
    internal byte[]     Payload;
    internal Node       Profile;
    internal ByteSource Descriptor;
    internal ByteSource Extension;
    #endregion

    /// <summary>
    ///   Instantiates a new <see cref='KeyPair'/> object.
    /// </summary>
    public KeyPair(KeyHeader provider,
                   Node profile,
                   ByteSource descriptor)
        : this(provider,
               profile,
               descriptor,
               ByteSource.jtelllceylmgncnotjbjkxoqdqbjtt)
    {}

    /// <summary>
    ///   Instantiates a new <see cref='KeyPair'/> object.
    /// </summary>
    public KeyPair(KeyHeader provider,
                   Node profile,
                   ByteSource descriptor,
                   ByteSource extension)
        : this(provider,
               profile,
               descriptor,
               extension,
               null)
    {}

    /// <summary>
    ///   Instantiates a new <see cref='KeyPair'/> object.
    /// </summary>
    public KeyPair(KeyHeader provider,
                   Node profile,
                   ByteSource descriptor,
                   ByteSource extension,
                   byte[]     payload)
    {
        if (provider == null) throw new ArgumentNullException(nameof(provider));
        if (profile == null) throw new ArgumentNullException(nameof(profile));
        if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
        if (extension == null) throw new ArgumentNullException(nameof(extension));

        Provider    = provider;
        Payload     = ByteTransform.cr(payload);
        Profile     = profile;
        Descriptor  = descriptor;
        Extension   = extension;
    }

    #region Properties

    /// <summary>
    ///   Gets the key header.
    /// </summary>
    public KeyHeader ResolvedProvider => (KeyHeader)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4BF", new object[] { this });

    /// <summary>
    ///   Gets the key profile.
    /// </summary>
    public Node ResolvedProfile => (Node)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C0", new object[] { this });

    /// <summary>
    ///   Gets the key descriptor.
    /// </summary>
    public ByteSource ResolvedDescriptor => Descriptor;

    /// <summary>
    ///   Gets the key extension.
    /// </summary>
    public ByteSource ResolvedExtension => (ByteSource)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C2", new object[] { this });
    #endregion

    /// <summary>
    ///   Exports this key record as bytes.
    /// </summary>
    public byte[] ExportBytes()
    {
        return (byte[])CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C3", new object[] { this });
    }

    #region Object Methods
    /// <summary>
    ///   Determines whether the specified <see cref='System.Object'/> is equal to the current <see cref='System.Object'/>.
    /// </summary>
    /// <returns><c>true</c> if the objects are equal; otherwise <c>false</c>.</returns>
    /// <param name='obj'>The reference object with which to compare.</param>
    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C4", new object[] { this, obj });
    }

    /// <summary>
    ///   Determines whether the specified <see cref='KeyPair'/> is equal to the current one.
    /// </summary>
    /// <returns><c>true</c> if the objects are equal; otherwise <c>false</c>.</returns>
    /// <param name='other'>The <see cref='KeyPair'/> to compare with the current one.</param>
    protected bool MatchesRecord(KeyPair other)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C5", new object[] { this, other });
    }

    /// <summary>
    ///   Serves as a hash function for a <see cref='KeyPair'/> object.
    /// </summary>
    /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
    public override int GetHashCode()
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4C6", new object[] { this });
    }
    #endregion
}
