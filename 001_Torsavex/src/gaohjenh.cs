/*
 * Implements INetworkInformation; both properties pass the current method and this instance to
 * gaohjexx.ioqrfqgq and cast the result to IEnumerable<string>.
 */
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class gaohjenh : INetworkInformation
{
    public IEnumerable<string> NetworkDomains => (IEnumerable<string>)gaohjexx.ioqrfqgq(4667366, MethodBase.GetCurrentMethod(), this, null);

    public IEnumerable<string> NetworkIPs => (IEnumerable<string>)gaohjexx.ioqrfqgq(4666820, MethodBase.GetCurrentMethod(), this, null);
}
