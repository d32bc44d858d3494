using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The environment a licence is checked in: its settings and the services it offers.
    /// </summary>
    internal interface ILicenseContext
    {
        string ContextName { get; }

        ContextSettings Settings { get; }

        object GetService(Type serviceType);
    }
}
