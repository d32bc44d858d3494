using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a report containing, and providing access to
    /// the logic to create, a report for an application error (exception).
    /// </summary>
    internal sealed class ExceptionReport : Report
    {
        private ExceptionReportOptions config;
        private Exception summary;
        private ProbeContext content;
        private string cache;

        public ExceptionReport(Exception ex, ExceptionReportOptions options)
            : base("exc")
        {
            if (ex == null)
            {
                throw new ArgumentNullException("exception");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            summary = ex;
            config = options;
        }

        /// <summary>
        /// Initializes and builds the report content based on
        /// the report options supplied to the constructor of the report.
        /// </summary>
        public override void Build()
        {
            content = new ProbeContext();
            content.Formatted = config.Formatted;
            cache = null;
            Date = DateTime.UtcNow;

            RegisterProperties();
            RegisterException();
            RegisterEnvironment();
            RegisterSystemInformation();

            ProbeContext header = BuildHeader();
            Property item = new Property("report", content);
            header.Add(item);
            content = header;
        }

        /// <summary>
        /// Gets the wrapped exception that was passed to the constructor
        /// at the time the report was constructed.
        /// </summary>
        public Exception Exception
        {
            get { return summary; }
        }

        /// <summary>
        /// Gets the content of the report. There will be no content until
        /// the report is built using the <see cref="Report.Build()"/> method.
        /// </summary>
        public override string Content
        {
            get
            {
                if (cache == null)
                {
                    cache = content.ToString();
                }

                return cache;
            }
        }

        internal ProbeContext Context
        {
            get { return content; }
        }

        private ProbeContext BuildHeader()
        {
            ProbeContext header = new ProbeContext();
            header.Formatted = config.Formatted;

            header.Set("xmlns", "http://keygen.sh");
            header.Set("ver", Torsavex.Licensing.Report.FormatVersion);
            header.Set("time", Date.HasValue ? Date.Value : DateTime.UtcNow);

            return header;
        }

        private void RegisterEnvironment()
        {
            try
            {
                new EnvironmentProbe(content, config.Environment).Collect();
            }
            catch
            {
            }
        }

        private void RegisterException()
        {
            Exception exception = Exception;

            if (exception == null)
            {
                return;
            }

            try
            {
                ProbeContext item = ProbeUtils.CompileException(exception, 
                    true, true);

                content.Set("exception", item);
            }
            catch
            {
            }
        }

        private void RegisterProperties()
        {
            try
            {
                Dictionary<string, object> properties = Properties;

                if (properties.Count == 0)
                {
                    return;
                }

                content.Set("properties", properties);
            }
            catch 
            {
            }
        }

        private void RegisterSystemInformation()
        {
            try
            {
                new SystemInformationProbe(content, config.System).Collect();
            }
            catch 
            {
            }
        }
    }
}
