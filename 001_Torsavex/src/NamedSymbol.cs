using System;

internal abstract class NamedSymbol : BoundedRangeBase
{
    private readonly string label;
    private readonly KeyPair publicKey;
    private readonly KeyParameters keyToken;

    protected NamedSymbol(string name, bool flag, KeyPair publicKey)
        : base(flag)
    {
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        if (publicKey == null)
        {
            throw new ArgumentNullException("publicKey");
        }

        this.label = this.Normalize(name);
        this.publicKey = publicKey;
    }

    protected NamedSymbol(string name, bool flag, KeyParameters keyToken)
        : base(flag)
    {
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        if (keyToken == null)
        {
            throw new ArgumentNullException("keyToken");
        }

        this.label = this.Normalize(name);
        this.keyToken = keyToken;
        this.publicKey = FromNativeHandle(keyToken);
    }

    public string Label
    {
        get { return this.label; }
    }

    public KeyPair PublicKey
    {
        get { return this.publicKey; }
    }

    public KeyParameters KeyToken
    {
        get { return this.keyToken; }
    }

    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4CC", new object[] { this, obj });
    }

    protected bool IsSameAs(NamedSymbol other)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4CD", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4CE", new object[] { this });
    }

    private string Normalize(string value)
    {
        return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4CF", new object[] { this, value });
    }

    internal static KeyPair FromNativeHandle(KeyParameters keyParameters)
    {
        return (KeyPair)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D0", new object[] { keyParameters });
    }
}
