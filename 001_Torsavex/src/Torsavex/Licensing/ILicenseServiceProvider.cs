using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Gives the services of a licence context.
    /// </summary>
    internal interface ILicenseServiceProvider
    {
        object GetService(Type serviceType);
    }
}
