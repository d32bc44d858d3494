using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Gathers licences as they are read.
    /// </summary>
    internal interface ILicenseBuilder
    {
        IEnumerable<ILicense> ValidLicenses { get; }
    }
}
