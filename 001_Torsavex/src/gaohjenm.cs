using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

/// <summary>
/// Implements INetworkInformation; each property passes the current method and this instance to
/// gaohjexx.ioqrfqgq and casts the result to IEnumerable&lt;string&gt;.
/// </summary>
internal sealed class gaohjenm : INetworkInformation
{
    public IEnumerable<string> NetworkDomains => (IEnumerable<string>)gaohjexx.ioqrfqgq(4613933, MethodBase.GetCurrentMethod(), this, null);

    public IEnumerable<string> NetworkIPs => (IEnumerable<string>)gaohjexx.ioqrfqgq(4614622, MethodBase.GetCurrentMethod(), this, null);
}
