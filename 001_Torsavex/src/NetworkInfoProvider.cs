/*
 * Exposes NetworkDomains and NetworkIPs as string sequences fetched through Dispatcher2.Invoke,
 * with this provider passed each time.
 */
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class NetworkInfoProvider : INetworkInformation
{
    public static readonly INetworkInformation Instance;

    public IEnumerable<string> NetworkDomains
    {
        get { return (IEnumerable<string>)Dispatcher2.Invoke("\uE0A1", new object[] { this }); }
    }

    public IEnumerable<string> NetworkIPs
    {
        get { return (IEnumerable<string>)Dispatcher2.Invoke("\uE0A2", new object[] { this }); }
    }

    public NetworkInfoProvider()
    {
    }

    /// <summary>
    /// Runs once before the type is first used. Instance is readonly and has no initializer, so any
    /// value it holds comes from this step.
    /// </summary>
    static NetworkInfoProvider()
    {
        Dispatcher2.Invoke("\uE0A3", new object[0]);
    }
}
