using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A licence read from a licence file.
    /// </summary>
    internal interface ILicense
    {
        string Id { get; set; }

        string Type { get; set; }

        Licensee Licensee { get; set; }

        Product Product { get; set; }

        DateTime? IssueDate { get; set; }

        DateTime? ExpireDate { get; set; }

        DateTime? SupportExpireDate { get; set; }

        int? Sites { get; set; }

        string LicenseKey { get; }

        ICollection<string> Assemblies { get; }

        ICollection<string> Components { get; }

        ICollection<Feature> Features { get; }

        ICollection<Field> Fields { get; }

        ICollection<Restriction> Restrictions { get; }

        LicenseStatus Status { get; }
    }
}
