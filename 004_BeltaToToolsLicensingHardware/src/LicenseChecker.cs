/*
 * Checks a signed XML license file at a fixed Windows path. It registers a hardware-information
 * provider with the licensing services, reads the file, verifies it against an elliptic-curve
 * public key, and can print the license details to the console. CheckLicense drives the flow and
 * calls ShowLicenseInfo only after validation returns. A LicenseException becomes a false result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Torsavex.Licensing;

namespace BeltaTo.Tools.Licensing.Hardware
{
    public class LicenseChecker
    {
        private readonly string licensePathWindows =
            "C:\\BeltaTo\\Licenses\\BeltaTo.licenses";

        private readonly string publicKey =
            "EI2QX4DGYXNWP2BBRVNOD35SM7ENRM7I6RJGPR556ZZLDKMGGQBWSUTOQ22BQHMYSFDFKKDKIOIPTRL6F7QSSWFBB7NG3KP2HXGGO2YG";

        public bool CheckLicense(bool showInfo = true)
        {
            // Registered before Validate runs, so the licensing services can look up this
            // machine's details during validation; each call to CheckLicense adds it again.
            LicenseServices.Current.AddService(typeof(ISystemInformation), new SystemInformation());

            try
            {
                // Stays empty when the file is missing, so Validate still runs and its outcome
                // decides the result.
                var xml = "";

                try
                {
                    xml = File.ReadAllText(licensePathWindows);
                }
                catch (FileNotFoundException)
                {
                    // Only a missing file is caught here. Other read errors, such as a missing
                    // directory or denied access, are not LicenseException and propagate out of
                    // the method.
                    Console.Write(licensePathWindows + " not found");
                }

                var manager = new XmlLicenseManager
                {
                    SignatureProvider = ECDsaSignature.FromKeys(publicKey)
                };

                // Load and validate license
                var license = manager.Validate(xml);

                // Reached only when Validate returned without throwing, so true means the license
                // passed.
                if (showInfo) ShowLicenseInfo(license);

                return true;
            }
            catch (LicenseException ex)
            {
                // Failure details print only in verbose mode; the caller gets false either way.
                if (showInfo)
                    Console.WriteLine(ex.Message);

                return false;
            }
        }

        private static void ShowLicenseInfo(ILicense license)
        {
            var sb = new StringBuilder();
            sb.AppendLine("License validated successfully");
            if (!string.IsNullOrEmpty(license.Id))
            {
                sb.AppendFormat("Id: {0}", license.Id);
                sb.AppendLine();
            }

            if (!string.IsNullOrEmpty(license.Type))
            {
                sb.AppendFormat("Type: {0}", license.Type);
                sb.AppendLine();
            }

            if (license.Licensee != null)
                if (!string.IsNullOrEmpty(license.Licensee.Name))
                {
                    sb.AppendFormat("Licensee: {0}", license.Licensee.Name);
                    sb.AppendLine();
                }

            if (license.ExpireDate.HasValue)
            {
                sb.AppendFormat("Expire: {0}", license.ExpireDate);
                sb.AppendLine();
            }

            // Only the first trial restriction is shown, and each of its lines appears only when
            // that field holds a value.
            var restriction = license.Restrictions.OfType<TrialRestriction>().FirstOrDefault();
            if (restriction != null)
            {
                if (restriction.ExpireDate.HasValue)
                {
                    sb.AppendFormat("Expire date: {0}", restriction.ExpireDate);
                    sb.AppendLine();
                }

                if (restriction.TimeLeft.HasValue)
                {
                    sb.AppendFormat("Trial time: {0}", restriction.TimeLeft);
                    sb.AppendLine();
                }

                if (!string.IsNullOrEmpty(restriction.Terms))
                {
                    sb.AppendFormat("Terms: {0}", restriction.Terms);
                    sb.AppendLine();
                }
            }

            var hardware = license.Restrictions.OfType<HardwareRestriction>().FirstOrDefault();
            if (hardware != null) sb.AppendFormat("Hardware Key: {0}", hardware.HardwareKey);
            // These two line breaks are written whether or not a hardware restriction exists, so
            // the output always ends with them.
            sb.AppendLine();
            sb.AppendLine();

            Console.Write(sb.ToString());
        }
    }
}
