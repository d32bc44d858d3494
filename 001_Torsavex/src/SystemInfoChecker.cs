/*
 * Holds an ISystemInformation, which the constructor rejects when null, and answers CheckName by
 * forwarding itself and the name to Dispatcher2.Invoke and unboxing the result as bool.
 */
using System;
using System.Security.Cryptography;
using Torsavex.Licensing;

internal sealed class SystemInfoChecker
{
    private ISystemInformation _systemInformation;

    public SystemInfoChecker(ISystemInformation systemInformation)
    {
        if (systemInformation == null)
            throw new ArgumentNullException(nameof(systemInformation));

        _systemInformation = systemInformation;
    }

    public bool CheckName(String name)
    {
        return (bool)Dispatcher2.Invoke("\uE0BD", new object[] { this, name });
    }
}
