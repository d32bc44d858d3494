/*
 * Builds a crash report for an exception as a tree of RawReport objects. ExceptionReport.Build
 * fills an inner body with properties, the exception model, environment data and system data, then
 * wraps that body in a header under the "report" key. UpdateSystemVariables writes a nested System
 * section, choosing sub-builders from SystemReportOptions and catching each one's failure through
 * HandleException. UpdateCpuVariables adds processor fields. Hardware data comes from an
 * ISystemInformation service looked up through LicenseServices.Current, and the fields that need
 * it are skipped when the lookup yields nothing usable. Content serializes the finished model on
 * first read and caches the text.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Writes the processor fields into a new RawReport and attaches it to the shared report under
    /// the Cpu name.
    /// </summary>
    internal sealed class UpdateCpuVariables : ReportVariableBuilder
    {
        public UpdateCpuVariables(RawReport report) : base(report)
        {
        }

        public override void Build()
        {
            // The as cast gives null when the lookup returns nothing or an object that is not
            // ISystemInformation, and in either case no Cpu entry is added.
            var sysInfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            if (sysInfo == null)
            {
                return;
            }

            var obj = new RawReport();

            obj.Add(VariableNames.ProcessorId.Name, sysInfo.ProcessorId);
            obj.Add(VariableNames.ProcessorName.Name, sysInfo.ProcessorName);
            obj.Add(VariableNames.ProcessorType.Name, sysInfo.ProcessorType);
            obj.Add(VariableNames.ProcessorFeatures.Name, sysInfo.ProcessorFeatures);
            obj.Add(VariableNames.ProcessorCount.Name, sysInfo.ProcessorCount);
            obj.Add(VariableNames.LogicalProcessorCount.Name, sysInfo.LogicalProcessorCount);

            // Wrapping obj in an array gives the Cpu entry a list shape, although only one
            // processor record is collected.
            Report.Add(VariableNames.Cpu.Name, new[] { obj });
        }
    }

    /// <summary>
    /// UpdateSystemVariables.
    /// </summary>
    internal sealed class UpdateSystemVariables : ReportVariableBuilder
    {
        /// <summary>
        /// When this is null, Build returns at once and no System section is attached.
        /// </summary>
        private readonly SystemReportOptions options;
        /// <summary>
        /// Set on each Build before SystemInformationV8 reads it, so that call must come after the
        /// lookup.
        /// </summary>
        private ISystemInformation systemInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateSystemVariables" /> class.
        /// </summary>
        /// <param name="report"> The <see cref="Report" />. </param>
        /// <param name="options"> The options. </param>
        public UpdateSystemVariables(RawReport report, SystemReportOptions options) : base(report)
        {
            this.options = options;
        }

        /// <summary>
        /// Update.
        /// </summary>
        public override void Build()
        {
            if (options == null)
            {
                return;
            }

            // Create the report
            var report = new RawReport();

            // The lookup happens before the identification fields are written because
            // SystemInformationV8 depends on this field.
            systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            // Identification fields go into the nested report first, so they come before the
            // sections added by the sub-builders.
            SystemInformationV8(report);

            // Collect Information
            var list = new List<ReportVariableBuilder>();

            // Add System Information

            if (options.CollectMemoryInformation)
            {
                list.Add(new UpdateMemoryVariables(report));
            }

            if (options.CollectOsInformation)
            {
                list.Add(new UpdateOsVariables(report));
            }

            if (options.CollectProcessorInformation)
            {
                list.Add(new UpdateCpuVariables(report));
            }

            if (options.CollectDiskInformation)
            {
                list.Add(new UpdateDiskVariables(report));
            }

            if (options.CollectDisplayInformation)
            {
                list.Add(new UpdatePhysicalDisplayVariables(report));
            }

            if (options.CollectNetworkInformation)
            {
                list.Add(new UpdateNetworkInformation(report));
            }

            // Builders run in the order the flags are checked above, and each runs inside its own
            // try block. A failure in one, for example the disk builder, is passed to
            // HandleException and the display and network builders still run.
            foreach (var item in list)
            {
                try
                {
                    item.Build();
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }

            // The System section is attached only after every selected builder has finished, so it
            // holds whatever they managed to collect.
            CompleteReport(report);
            Report.Add(VariableNames.System.Name, report);
        }

        /// <summary>
        /// Adds the system identification values.
        /// </summary>
        private void SystemInformationV8(RawReport collector)
        {
            // Turning this flag off skips only the identification fields. The memory, OS, CPU and
            // other sections still follow their own flags.
            if (options.CollectSystemInformation == false)
            {
                return;
            }

            if (systemInformation == null)
            {
                return;
            }

            // If any getter throws, the fields after it are skipped, but the fields already added
            // stay in the collector.
            try
            {
                collector.Add(VariableNames.SystemName.Name, systemInformation.SystemName);
                collector.Add(VariableNames.SystemManufacturer.Name, systemInformation.SystemManufacturer);
                collector.Add(VariableNames.SystemProductName.Name, systemInformation.SystemProductName);
                collector.Add(VariableNames.MotherboardSerialNumber.Name, systemInformation.MotherboardSerialNumber);
                collector.Add(VariableNames.BiosSerialNumber.Name, systemInformation.BiosSerialNumber);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// ExceptionReport.
    /// </summary>
    internal sealed class ExceptionReport : Report
    {
        private readonly ExceptionReportOptions options;
        private readonly Exception reportedException;
        /// <summary>
        /// During Build this holds the inner body. After Build it holds the header that wraps that
        /// body.
        /// </summary>
        private RawReport model;
        /// <summary>
        /// Cached serialized text. It stays null until Content is first read after a Build.
        /// </summary>
        private string content;

        /// <summary>
        /// Gets ReportedException.
        /// </summary>
        public Exception ReportedException
        {
            get
            {
                return reportedException;
            }
        }

        /// <summary>
        /// Gets the Content of the report.
        /// </summary>
        public override string Content
        {
            get
            {
                // Content reads model, so Build must run first. Reads after that return the cached
                // string without serializing again.
                if (content == null)
                {
                    content = model.ToString();
                }

                return content;
            }
        }

        /// <summary>
        /// Gets the BaseAddress of the request.
        /// </summary>
        public override string BaseAddress
        {
            get
            {
                return "/Error/Stacktrace";
            }
        }

        /// <summary>
        /// Gets the report model.
        /// </summary>
        internal RawReport ExceptionModel
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionReport" /> class.
        /// </summary>
        /// <param name="ex"> The exception.</param>
        /// <param name="options">
        /// The <see cref="ExceptionReportOptions" />.
        /// </param>
        /// <exception cref="ArgumentNullException">ex</exception>
        public ExceptionReport(Exception ex, ExceptionReportOptions options) : base("Crash")
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            reportedException = ex;
            this.options = options;
        }

        /// <summary>
        /// Build the report.
        /// </summary>
        public override void Build()
        {
            // Create the Report Object
            model = new RawReport();

            // Format Output
            model.Formatted = options.Formatted;
            // Clearing the cache makes Content serialize the new model after a rebuild instead of
            // returning stale text.
            content = null;

            // These four steps write through ExceptionModel, which at this point still returns the
            // inner body and not the header.
            AddProperties();
            AddExceptionInformation();
            AddEnvironmentInformation();
            AddSystemInformationEx();

            // The header is built last and takes the body under the "report" key. Content
            // therefore serializes the header with the body nested inside, and ExceptionModel
            // returns the header from then on.
            var header = BuildReportV8();
            var token = new Token("report", model);
            header.Add(token);
            model = header;
        }

        /// <summary>
        /// Action - Build the report.
        /// </summary>
        private RawReport BuildReportV8()
        {
            var collector = new RawReport();

            collector.Formatted = options.Formatted;
            collector.Add(ReportVariables.HeaderReportType.Name, "Crash");
            collector.Add(ReportVariables.HeaderFormatVersion.Name, Torsavex.Licensing.Report.FormatVersion);
            // Uses the report's Date when one is set, otherwise the current UTC time at build.
            collector.Add(ReportVariables.HeaderDate.Name, Date ?? DateTime.UtcNow);

            var config = Torsavex.Licensing.TorsavexReporting.Instance.Configuration;
            // The license id is written only when a license exists and its Id is non-empty, so a
            // null license or an empty string adds no entry.
            if (config.License != null && string.IsNullOrEmpty(config.License.Id) == false)
            {
                collector.Add(ReportVariables.HeaderLicenseId.Name, config.License.Id);
            }

            return collector;
        }

        /// <summary>
        /// Action - Collect the report properties.
        /// </summary>
        private void AddProperties()
        {
            // Any failure while reading or adding properties is swallowed, so the rest of the
            // report is still built.
            try
            {
                var properties = Properties;
                // An empty property collection leaves no properties entry in the body.
                if (properties.Count == 0)
                {
                    return;
                }

                ExceptionModel.Add(ReportVariables.HeaderProperties.Name, properties);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Action - Iterative Exception Information
        /// </summary>
        private void AddExceptionInformation()
        {
            var shortMessage = ReportedException;
            if (shortMessage == null)
            {
                return;
            }

            try
            {
                var collector = ExceptionModelBuilder.GetModelFromException(shortMessage, true, true);
                ExceptionModel.Add(ReportVariables.HeaderException.Name, collector);
            }
            catch
            {
                // nothing to do for formatting errors
            }
        }

        /// <summary>
        /// Action - Collect system information.
        /// </summary>
        private void AddSystemInformationEx()
        {
            try
            {
                // options.System is passed through as it is. When it is null,
                // UpdateSystemVariables adds nothing, and any exception that escapes is ignored
                // here.
                new UpdateSystemVariables(this.ExceptionModel, options.System).Build();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Action - Collect environment information.
        /// </summary>
        private void AddEnvironmentInformation()
        {
            try
            {
                // Exceptions from environment collection are ignored, so system collection still
                // runs after this step.
                new UpdateEnvironmentVariables(ExceptionModel, options.Environment).Build();
            }
            catch
            {
            }
        }
    }
}
