using System;
using System.Management;

internal sealed class ServiceContainer : ProviderBase
{
    private readonly string assemblyName;

    private KeyPair keyPair;

    private KeyParameters keyParameters;

    private Callback callback;

    public ServiceContainer()
        : this("")
    {
    }

    public ServiceContainer(string assemblyName)
    {
        if (assemblyName == null)
        {
            throw new ArgumentNullException("assemblyName");
        }

        this.assemblyName = this.NormalizeName(assemblyName);
    }

    public void Register(ChainBase chain)
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E6", new object[] { this, chain });
    }

    public ResultHandle Resolve()
    {
        return (ResultHandle)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E7", new object[] { this });
    }

    private string NormalizeName(string name)
    {
        return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E8", new object[] { this, name });
    }

    internal static CachedValue FromNativeHandle(KeyParameters keyParameters)
    {
        return (CachedValue)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E9", new object[] { keyParameters });
    }

    public static PropertySymbol FromParameter(ParameterSymbol parameter)
    {
        return (PropertySymbol)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4EA", new object[] { parameter });
    }
}
