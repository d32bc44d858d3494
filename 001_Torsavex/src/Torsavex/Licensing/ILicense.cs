using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A licence read from a licence file.
    /// </summary>
    internal interface ILicense
    {
        string Id { get; }

        string Type { get; }

        Licensee Licensee { get; }

        DateTime? ExpireDate { get; }

        ICollection<string> Components { get; }

        ICollection<Restriction> Restrictions { get; }

        LicenseStatus Status { get; }
    }
}
