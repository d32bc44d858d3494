using System;

internal sealed class PropertySymbol : NamedSymbol
{
    private readonly Node scope;

    public PropertySymbol(Node scope, KeyPair publicKey)
        : this("", scope, publicKey)
    {
    }

    public PropertySymbol(string name, Node scope, KeyPair publicKey)
        : base(name, ResourceLookup3.GetInt(0) != 0, publicKey)
    {
        if (scope == null)
        {
            throw new ArgumentNullException("fromVersion");
        }

        this.scope = scope;
    }

    public PropertySymbol(string name, Node scope, KeyParameters keyToken)
        : base(name, ResourceLookup3.GetInt(0) != 0, keyToken)
    {
        if (scope == null)
        {
            throw new ArgumentNullException("fromVersion");
        }

        this.scope = scope;
    }

    public Node Scope
    {
        get { return this.scope; }
    }

    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D6", new object[] { this, obj });
    }

    protected bool IsSameAs(PropertySymbol other)
    {
        return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D7", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4D8", new object[] { this });
    }
}
