using System;

internal sealed class ParameterSymbol : NamedSymbol
{
    private readonly ByteSource owner;
			
    public ParameterSymbol(ByteSource owner, KeyPair publicKey)
        : this("", owner, publicKey)
    {
    }

    public ParameterSymbol(string name, ByteSource owner, KeyPair publicKey)
        : base(name, ResourceLookup3.GetInt(1) != 0, publicKey)
    {
        if (owner == null)
        {
            throw new ArgumentNullException("licensee");
        }

        this.owner = owner;
    }

    public ParameterSymbol(string name, ByteSource owner, KeyParameters keyToken)
        : base(name, ResourceLookup3.GetInt(1) != 0, keyToken)
    {
        if (owner == null)
        {
            throw new ArgumentNullException("licensee");
        }

        this.owner = owner;
    }

    public ByteSource Owner
    {
        get { return this.owner; }
    }

    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D2", new object[] { this, obj });
    }

    protected bool IsSameAs(ParameterSymbol other)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D3", new object[] { this, other });
    }
			
    public override int GetHashCode()
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D4", new object[] { this });
    }
}
