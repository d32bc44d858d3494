/*
 * Builds a license usage report as XML and hands it out as a string. Build fills a fresh document
 * with report properties, license, runtime environment and system sections. Each section is added
 * in its own try block, so a failing section is skipped rather than aborting the report. The
 * filled document is then wrapped in a "report" node under a root that carries the namespace,
 * format version and generation time. Content serializes the finished document lazily and caches
 * the text, so Build must run before Content is read.
 */
using System;

using Torsavex.Xml;

namespace Torsavex.Licensing
{
    internal sealed class LicenseUsageReport : Report
    {
        /// <summary>
        /// Options supplying the formatting flag and the license, environment and system data;
        /// never null after construction.
        /// </summary>
        private LicenseUsageReportOptions _session;
        private UsageXml _document;
        private string _content;

        public override string Content
        {
            get
            {
                // The serialized text is cached until the next Build clears it.
                if (_content == null)
                    _content = _document.ToString();

                return _content;
            }
        }

        public override string BaseAddress
        {
            get { return string.Empty; }
        }

        internal UsageXml Document
        {
            get { return _document; }
        }

        public LicenseUsageReport(LicenseUsageReportOptions session)
            : base(ReportType.LicenseUsage)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            _session = session;
        }

        public override void Build()
        {
            _document = new UsageXml();
            _document.Formatted = _session.Formatted;
            // Drop text cached from a previous build so Content reflects the new document.
            _content = null;

            // These helpers write through Document, which at this point returns the fresh body
            // document, not the root created below.
            AddReportProperties();
            AddLicense();
            AddRuntimeEnvironment();
            AddSystem();

            UsageXml document = CreateConfig();
            UsageXmlNode report = new UsageXmlNode("report", _document);
            document.Add(report);
            // From here Document returns the root, with the body nested under its report node.
            _document = document;
        }

        private UsageXml CreateConfig()
        {
            UsageXml document = new UsageXml();
            document.Formatted = _session.Formatted;

            document.Add("xmlns", LicenseUsageReportXmlns.UsageXml);
            document.Add("version", Report.FormatVersion);

            UsageXml section = document;
            // Falls back to the current UTC time when Date has no value.
            section.Add("generated", Date ?? DateTime.UtcNow);
            return document;
        }

        private void AddReportProperties()
        {
            // Exceptions are swallowed so one failing section leaves the rest of the report
            // intact.
            try
            {
                Document.Add("properties", this.Properties);
            }
            catch
            { }
        }

        private void AddLicense()
        {
            try
            {
                new LicenseUsageSection(Document, _session.License).Build();
            }
            catch
            { }
        }

        private void AddRuntimeEnvironment()
        {
            try
            {
                new RuntimeEnvironmentSection(Document, _session.Environment).Build();
            }
            catch
            { }
        }

        private void AddSystem()
        {
            try
            {
                new SystemSection(Document, _session.System).Build();
            }
            catch
            { }
        }
    }
}
