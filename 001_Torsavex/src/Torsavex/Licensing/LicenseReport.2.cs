/*
 * Builds a plain-text diagnostic report about one license. The constructor requires options, which
 * supply the license source, factory, environment and validation flags. Build writes the title,
 * options and environment, loads or parses the license and validates it. It then appends
 * revocation and certificate sections, plus feature, field and restriction sections when the
 * license is valid. The finished text is kept in content and returned by Content, which stays null
 * until Build runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torsavex.Licensing.Messaging;
using Newtonsoft.Json;

namespace Torsavex.Licensing
{
    internal sealed partial class LicenseReport : Report
    {
        private LicenseReportOptions options;

        private string content;


        [SuppressMessage("Design", "CA1065:Do not raise exceptions in unexpected locations", Justification = "<Pending>")]
        public LicenseReport(LicenseReportOptions options)
            : base(lmsfghmz.obehuwys(3118))
        {
            if (options == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(3582));

            this.options = options;
        }

        /// <summary>
        /// Gets the content for the report.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public override string Content
        {
            get { return content; }
        }

        /// <summary>
        /// Builds the report contents.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "<Pending>")]
        public override void Build()
        {
            lmsfghbf output = new lmsfghbf();

            // report header
            WriteReportTitle(output);

            // options
            WriteOptions(output);

            // environment
            WriteEnvironment(output);

            // license
            ILicense license = string.IsNullOrWhiteSpace(options.LicenseContent)
                ? options.LicenseFactory.Load(options.LicenseFileName)
                : options.LicenseFactory.Create(options.LicenseContent);

            // The license came from LicenseContent when that holds any non-whitespace text and was
            // otherwise loaded from LicenseFileName, so inline content wins when both are set.
            WriteLicense(output, license);

            // validation
            bool isLicenseValid = false;

            // A LicenseValidationException is written into the report instead of propagating, so a
            // report is still produced for a license that fails validation.
            try
            {
                license.Validate(options.Environment, options.ValidationFlags);

                // Returning from Validate without an exception is not enough; only a Status of
                // Valid counts, and any other status leaves the later detail sections out.
                isLicenseValid = license.Status == LicenseStatus.Valid;
            }
            catch (LicenseValidationException ex)
            {
                output.WriteLine(lmsfghmz.obehuwys(4747) + ex);
            }

            // imported revocation status
            if (license.Revocation != null)
                WriteImportedRevocationStatus(output, license);

            // certificates
            WriteLicenseCertificates(output, license);

            // Features, fields and restrictions are reported only for a valid license; for any
            // other license the report ends after the certificates.
            if (isLicenseValid)
            {
                // features
                WriteFeatures(output, license);

                // fields
                WriteFields(output, license);

                // restrictions
                WriteRestrictions(output, license);
            }

            content = output.ToString();
        }

        /// <summary>
        /// Writes the imported revocation status.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="license">The license.</param>
        private void WriteImportedRevocationStatus(lmsfghbf output, ILicense license)
        {
            // The tracking status chooses the label written below: Revoked picks one string and
            // every other status picks the other.
            Status status = license.GetTrackingInfo().Status;

            output.WriteLine();
            output.WriteLine(lmsfghmz.obehuwys(4870));
            output.WriteLine(lmsfghmz.obehuwys(4830) + Environment.NewLine);

            // Only these six members of the imported revocation status go into an anonymous
            // object, so the indented JSON below holds just them, named after the source
            // properties.
            var imported = new
            {
                license.Revocation.Status.SignatureAlgorithm,
                license.Revocation.Status.SignatureKeyId,
                license.Revocation.Status.ResponseCreationTime,
                license.Revocation.Status.ValidityInterval,
                license.Revocation.Status.ThisUpdate,
                license.Revocation.Status.NextUpdate
            };

            output.WriteLine(lmsfghmz.obehuwys(4800) +
                (status == Status.Revoked ? lmsfghmz.obehuwys(4763) : lmsfghmz.obehuwys(4752)));

            output.WriteLine(lmsfghmz.obehuwys(4731));
            output.WriteLine();

            output.WriteLine(JsonConvert.SerializeObject(imported, Formatting.Indented));
        }
    }
}
