using System.Collections.Generic;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Thrown when every licence in a file fails validation, each for its own reason.
    /// </summary>
    internal sealed class TorsavexMultipleLicenseException : TorsavexLicenseException
    {
        private readonly List<LicenseValidationResult> results;

        public TorsavexMultipleLicenseException(List<LicenseValidationResult> results)
            : base(LicenseStatus.MultipleLicenseValidationErrors, FormatMessage(results))
        {
            this.results = results;
        }

        public IList<LicenseValidationResult> Results
        {
            get { return results; }
        }

        private static string FormatMessage(List<LicenseValidationResult> results)
        {
            StringBuilder message = new StringBuilder(LicenseStatusUtility.GetDefaultLicenseStatusDetails(LicenseStatus.MultipleLicenseValidationErrors));
            foreach (LicenseValidationResult result in results)
            {
                message.AppendLine();
                message.AppendFormat("{0}: {1}", result.LicenseId, result.Exception.Message);
            }
            return message.ToString();
        }
    }
}
