using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Reads the licences of a licence text.
    /// </summary>
    internal interface ILicenseParser
    {
        IEnumerable<ILicense> Licenses { get; }

        void Parse(string licenseKey);
    }
}
