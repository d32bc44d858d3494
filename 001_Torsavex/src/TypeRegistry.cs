using System.Management;

internal sealed class TypeRegistry : ProviderBase
{
    private static readonly ByteSource defaultSource;

    private Segment segment;

    static TypeRegistry()
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E5", new object[0]);
    }

    public void Register(ChainBase chain)
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E3", new object[] { this, chain });
    }

    public ResultHandle Resolve()
    {
        return (ResultHandle)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E4", new object[] { this });
    }
}
