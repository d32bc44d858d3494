/*
 * Builds a usage report as a tree. Build fills a fresh body with properties, license, environment
 * and system sections taken from the options. It then wraps that body as a "Usage" child under a
 * header that carries the product, format version and upload date. Content turns the finished tree
 * into a string once and caches it until the next Build.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class LicenseUsageReport : Report
    {
        private LicenseUsageReportOptions options;
        private iiykpptx data;
        /// <summary>
        /// Cached result of data.ToString(); Build clears it so that a rebuilt report is not served
        /// stale text.
        /// </summary>
        private string content;

        /// <summary>
        /// Reads data, which only Build sets, so Build has to run before the first read.
        /// </summary>
        public override string Content
        {
            get
            {
                if (content == null)
                {
                    content = data.ToString();
                }

                return content;
            }
        }

        public override string BaseAddress
        {
            get
            {
                return "https://telemetry.example/";
            }
        }

        internal iiykpptx Data
        {
            get
            {
                return data;
            }
        }

        public LicenseUsageReport(LicenseUsageReportOptions reportOptions)
            : base("/csharp/licensed-component-usage")
        {
            if (reportOptions == null)
            {
                throw new ArgumentNullException("reportOptions");
            }

            options = reportOptions;
        }

        /// <summary>
        /// The order matters: the Add methods write through Data into the body, so data must hold
        /// the body until they finish. Only after that is data replaced by the header that wraps
        /// the body.
        /// </summary>
        public override void Build()
        {
            iiykpptx header;
            iiykpptv usage;

            data = new iiykpptx();
            data.fmlrawkc = options.Formatted;
            content = null;
            AddProperties();
            AddLicenseInfo();
            AddEnvironmentInfo();
            AddSystemInfo();
            header = CreateHeader();
            usage = new iiykpptv("Usage", data);
            header.Add(usage);
            data = header;
        }

        private iiykpptx CreateHeader()
        {
            iiykpptx header = new iiykpptx() { fmlrawkc = options.Formatted };
            header.tkxhibbq("ProductID", "SampleSuite");
            header.tkxhibbq("FormatVersion", Report.FormatVersion);
            // Uses the report's Date when it is set, otherwise the current UTC time at build.
            header.tkxhibbq("UploadDate", Date ?? DateTime.UtcNow);
            return header;
        }

        /// <summary>
        /// Each Add method swallows any exception, so a failing section stops neither the other
        /// sections nor Build.
        /// </summary>
        private void AddProperties()
        {
            try
            {
                Data.tkxhibbq("Properties", Properties);
            }
            catch
            {
            }
        }

        private void AddLicenseInfo()
        {
            try
            {
                new iiykppsy(Data, options.License).uhpxsvxv();
            }
            catch
            {
            }
        }

        private void AddEnvironmentInfo()
        {
            try
            {
                new iiykppsw(Data, options.Environment).uhpxsvxv();
            }
            catch
            {
            }
        }

        private void AddSystemInfo()
        {
            try
            {
                new iiykpptd(Data, options.System).uhpxsvxv();
            }
            catch
            {
            }
        }
    }
}
