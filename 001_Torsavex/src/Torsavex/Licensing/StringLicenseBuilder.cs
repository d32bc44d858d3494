using System.Collections.Generic;
using System.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Gathers the licences read from one licence string.
    /// </summary>
    internal sealed class StringLicenseBuilder : ILicenseBuilder
    {
        private readonly List<ILicense> _licenses = new List<ILicense>();

        public IList<ILicense> Licenses
        {
            get { return _licenses; }
        }

        IEnumerable<ILicense> ILicenseBuilder.ValidLicenses
        {
            get { return from l in _licenses where l.Status == LicenseStatus.Valid select l; }
        }
    }
}
