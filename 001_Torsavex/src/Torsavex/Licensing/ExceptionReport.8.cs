/*
 * Builds an exception report for licensing. Build writes user properties, the exception details,
 * environment data and system data into one inner builder. It then nests that builder as the
 * "common" entry of an outer builder, which holds the report id, format version, date and, when
 * configured, the license id. Content renders the final tree on first read and caches the string.
 * Failures in the four sections are swallowed, so a failing section is left out and the rest of
 * the report still builds.
 */
using Torsavex.Licensing.Interop.Query;
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Report describing an exception.
    /// </summary>
    internal sealed class ExceptionReport : Report
    {
        private readonly ExceptionReportOptions options;
        private readonly System.Exception exception;
        /// <summary>
        /// Before Build this is null. During Build it is the inner section builder. After Build it
        /// is replaced by the outer container.
        /// </summary>
        private ContentBuilder data;
        /// <summary>
        /// Cache for Content. Build resets it to null so the next read renders the new tree.
        /// </summary>
        private string content;

        /// <summary>
        /// Gets a <see cref="Exception"/> object that this <see cref="ExceptionReport"/>
        /// is associated with.
        /// </summary>
        public System.Exception Exception { get => exception; }

        /// <summary>
        /// Gets report content.
        /// </summary>
        public override string Content
        {
            get
            {
                // Rendering happens once per Build, so later reads return the same string.
                if (content == null)
                    content = data.ToString();

                return content;
            }
        }

        /// <summary>
        /// Gets base address of the report.
        /// </summary>
        public override string BaseAddress
        {
            get { return "license"; }
        }

        /// <summary>
        /// The section collectors write through this property, so it must still point at the inner
        /// builder while they run.
        /// </summary>
        internal ContentBuilder Data { get => data; }

        /// <summary>
        /// Constructs new <see cref="ExceptionReport"/> instance.
        /// </summary>
        /// <param name="exception">Exception to report.</param>
        /// <param name="options">Exception options.</param>
        public ExceptionReport(System.Exception exception, ExceptionReportOptions options)
            : base("exception")
        {
            if (exception is null)
                throw new ArgumentNullException("exception");
            if (options is null)
                throw new ArgumentNullException("options");

            this.exception = exception;
            this.options = options;
        } // ExceptionReport

        /// <summary>
        /// Writes <see cref="Exception"/> to report.
        /// </summary>
        public override void Build()
        {
            // A fresh builder on each Build keeps repeated calls from adding properties to an
            // earlier report.
            data = new ContentBuilder();
            data.Formatted = options.Formatted;
            content = null;

            // These run before GenerateCommon, so their output lands in the inner builder that
            // becomes the "common" entry.
            GenerateProperties();
            GenerateException();
            GenerateEnvironment();
            GenerateSystem();

            ContentBuilder container = GenerateCommon();
            ContentEntry entry = new ContentEntry("common", data);
            container.Add(entry);

            // From here on, Content and Data see the outer container, with the sections nested one
            // level down.
            data = container;
        } // Build

        private ContentBuilder GenerateCommon()
        {
            ContentBuilder common = new ContentBuilder();
            common.Formatted = options.Formatted;
            common.AddProperty("report-id", "License Info v1.0");
            common.AddProperty("format-version", Report.FormatVersion);
            // An explicitly set Date wins; otherwise the time at build is used, in UTC.
            common.AddProperty("report-date", Date ?? DateTime.UtcNow);

            Torsavex.Licensing.TorsavexServiceConfiguration configuration = TorsavexReporting.Instance.Configuration;
            // The license id is written only when a license is configured and its Id is non-empty.
            if (!(configuration.License is null))
            {
                if (!string.IsNullOrEmpty(configuration.License.Id))
                    common.AddProperty("license-id", configuration.License.Id);
            } // if

            return common;
        } // GenerateCommon

        private void GenerateSystem()
        {
            try
            {
                // options.System may be null, in which case SystemData writes nothing.
                new SystemData(Data, options.System).Collect();
            }
            catch
            {
            }
        } // GenerateSystem

        private void GenerateEnvironment()
        {
            try
            {
                new EnvironmentData(Data, options.Environment).Collect();
            }
            catch
            {
            }
        } // GenerateEnvironment

        private void GenerateProperties()
        {
            try
            {
                Dictionary<string, object> properties = Properties;
                // Null or empty properties produce no "user-data" key at all, rather than an empty
                // one.
                if (properties is null || properties.Count == 0)
                    return;

                Data.AddProperty("user-data", properties);
            }
            catch // SKIP IT! :(
            {
            }
        } // GenerateProperties

        private void GenerateException()
        {
            System.Exception ex = Exception;
            if (ex is null)
                return;

            try
            {
                ContentBuilder builder = ExceptionData.Create(ex, true, true);
                // The exception goes in as a nested builder under "report-exception"; if building
                // it throws, the key is omitted.
                Data.AddProperty("report-exception", builder);
            }
            catch // SKIP IT! :(
            {
            }
        } // GenerateException
    } // ExceptionReport
}
