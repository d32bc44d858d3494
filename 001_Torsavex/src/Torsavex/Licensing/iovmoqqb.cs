/*
 * Builds plain-text report sections: the system report covers machine identifiers, the calculated
 * hardware id, installation details and feature schema names; the license report covers one
 * license's validity, environment limits, dates, licensee, allowed products, grace state, hardware
 * id and hash; the exception report covers an exception's details, target method and stack frames.
 * Each Build method gathers lines in a local builder and assigns the finished text only as its
 * last step. Until Build runs, the license and exception reports return null from Content. The
 * options objects passed to the constructors supply the license and system information that Build
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A report on the current application installation.
    /// </summary>
    sealed class SystemReport
        : ReportSection
    {

        #region Init


        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="writer">The writer this report belongs to.</param>
        /// <param name="options">The reporting options to use for this 
        /// report.</param>
        public SystemReport(ReportWriter writer, SystemReportOptions options)
            : base(writer)
        {
            // The options are not checked here, but Build reads options.SystemInfo straight away,
            // so Build needs non-null options with a non-null SystemInfo.
            this.theOptions = options;
        }



        #endregion


        #region Report Methods


        /// <summary>
        /// Builds the textual content of the report.
        /// </summary>
        public override void Build()
        {
            // Get the system and installation data.
            var options = this.theOptions;
            // The installation details, the schema names and the hardware id are all read from
            // this one SystemInfo value from the options.
            var sysInfo = options.SystemInfo;
            var hardwareId = sysInfo.HardwareId;

            // Variables to assist the reporting.
            var builder = new StringBuilder();
            // The same indent goes to every line call, so entries sit under their group label.
            var indent = Indentation;

            // Report the machine identifiers.
            ReportGroupLabel(builder, 
                ReportSettings.MachineIdentifiers);
            ReportLine(builder, ReportSettings.HostName, 
                SystemInfo.HostName, indent);
            ReportLine(builder,ReportSettings.BiosIdentifier, 
                SystemInfo.BiosIdentifier, indent);
            ReportLine(builder, ReportSettings.MotherboardIdentifier, 
                SystemInfo.MotherboardIdentifier, indent);
            ReportLine(builder, ReportSettings.BiosAndMotherboardIdentifier, 
                SystemInfo.BiosAndMotherboardIdentifier, indent);
            // A blank line closes each group before the next label.
            builder.AppendLine();

            // Report the calculated hardware id.
            ReportGroupLabel(builder, 
                ReportSettings.CalculatedHardwareIdentifier);
            // This overload takes no label, so the calculated id appears as a bare indented value
            // under its group label.
            ReportLine(builder, indent, hardwareId);
            builder.AppendLine();

            // Report the installed application info.
            ReportGroupLabel(builder, 
                ReportSettings.InstalledApplicationInfo);
            ReportLine(builder, ReportSettings.ApplicationFolder, 
                sysInfo.InstallFolder, indent);
            ReportLine(builder, ReportSettings.ProcessName, 
                sysInfo.ProcessModuleName, indent);
            ReportLine(builder, ReportSettings.CurrentUser, 
                sysInfo.ProcessUserName, indent);
            builder.AppendLine();

            // Report any generated schema data.
            ReportGroupLabel(builder, 
                ReportSettings.FeatureSchema);
            // When no schema has been generated, a single empty line with a null label is written,
            // so the group label still has an entry beneath it.
            if (sysInfo.IsFeatureSchemaGenerated)
            {
                foreach (var name in sysInfo.FeatureNames)
                    ReportLine(builder, indent, name);
            }
            else EmptyReportLine(builder, null, indent);
            builder.AppendLine();

            // Store the final generated report content.
            this.Content = builder.ToString();
        }


        #endregion


        #region Fields


        /// <summary>
        /// Kept from the constructor and read again on each call to Build.
        /// </summary>
        private SystemReportOptions theOptions;
        private ISystemInformation theSystemInfo;


        #endregion

    }

    /// <summary>
    /// A report on a single license file.
    /// </summary>
    sealed class LicenseReport
        : Report
    {

        #region Properties


        /// <summary>
        /// Gets the textual content of the report.
        /// </summary>
        public override string Content
        {
            get { return this.content; }
        }



        #endregion


        #region Init


        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="options">The reporting options for the report.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown if 
        /// <paramref name="options"/> is null.</exception>
        public LicenseReport(LicenseReportOptions options)
            : base("License Report")
        {
            // Checking here lets Build dereference options without a guard. options.License itself
            // is not checked, and Build calls members on it.
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            this.theOptions = options;
        }



        #endregion


        #region Report Methods


        /// <summary>
        /// Builds the textual content of the report.
        /// </summary>
        public override void Build()
        {
            var options = this.theOptions;
            var license = options.License;
            var sysInfo = options.SystemInfo;
            var hardwareId = sysInfo.HardwareId;

            var builder = new StringBuilder();
            var indent = Indentation;
            ReportGroupLabel(builder, ReportSettings.LicenseInfo);
            // The out label from the validity check is not printed. The variable is reused below
            // for the environment checks. A valid license gets a normal "true" line; an invalid
            // one gets an error-styled "false" line.
            if (license.IsValid(sysInfo, out string errLabel))
                ReportLine(builder, "License was valid: ", "true", indent);
            else ErrorReportLine(builder, "License was valid: ", "false",
                indent);
            LabeledReportLine(builder, "License ID: ", license.LicenseId, 
                indent);
            ReportLine(builder, "License Version:", 
                license.Version.ToString('.'), indent);
            ReportLine(builder, "License Type: ", license.Type, indent);
            // The server environment, terminal session and support date lines appear only when
            // AreSuperlightLicenses is false. Otherwise a single empty "Server Environments
            // Allowed" line stands in their place.
            if (AreSuperlightLicenses == false)
            {
                BooleanReportLine(builder, "Server Environments Allowed:",
                    license.AreServerEnvironmentsAllowed, null, null, indent);
                // Reset before each environment check, so a label left by an earlier call cannot
                // be printed. A line is written only when the check returns true.
                errLabel = null;
                if (sysInfo.IsServerEnvironment(out errLabel))
                    ActiveReportLine(builder, "Licnsed Env: ", errLabel,
                        indent);
                errLabel = null;
                if (sysInfo.IsInteractiveEnvironment(out errLabel))
                    ActiveReportLine(builder, "Licnsed Env: ", errLabel,
                        indent);
                LabeledReportLine(builder, "Number of Terminal Sessions: ",
                    license.MaximumTerminalSessions, indent);
            }
            else EmptyReportLine(builder, "Server Environments Allowed:",
                indent);
            LabeledReportLine(builder, "License Issued On: ", 
                license.IssueDate, indent);
            ReportLine(builder, "License Expiration: ", license.ValidityText,
                indent);
            if (AreSuperlightLicenses == false)
            {
                // A null date gives an empty line instead of validity text. The
                // support-and-updates date below follows the same rule.
                if (license.SupportExpireDate == null) 
                    EmptyReportLine(builder, "Support Expiration: ", indent);
                else ReportLine(builder, "Support Expiration: ", 
                    license.SupportValidityText, indent);
                if (license.SupportAndUpdatesExpireDate == null)
                {
                    EmptyReportLine(builder, "Support and Updates Expiration: ",
                        indent);
                }
                else ReportLine(builder, "Support and Updates Expiration: ",
                    license.SupportAndUpdatesValidityText, indent);
            }
            LabeledReportLine(builder, "Licensee Name: ", 
                license.LicenseeName, indent);
            LabeledReportLine(builder, "Licensee Company: ", 
                license.LicenseeCompany, indent);
            // An empty product dictionary yields one empty "Product Name" line. Otherwise each
            // entry writes a Product line and at most one version line.
            if (license.AllowedProducts.Count == 0) 
                EmptyReportLine(builder, "Product Name:", indent);
            else foreach (var item in license.AllowedProducts)
                {
                    ReportLine(builder, "Product: ", item.Key, indent);
                    // The version line depends on the allowed version type. Unspecified writes an
                    // empty line, and the range types add a "Until and including" or "Since"
                    // prefix to the version. The switch has no default, so any other type writes
                    // no version line.
                    switch (item.Value.Type)
                    {
                        case AllowedVersionType.Unspecified:
                            EmptyReportLine(builder, "Product Version:",
                                indent);
                            break;
                        case AllowedVersionType.UntilVersion:
                            LabelledReportLine(builder, "Product Version:",
                                "Until and including " + item.Value.Version,
                                indent);
                            break;
                        case AllowedVersionType.SinceVersion:
                            LabelledReportLine(builder, "Product Version:",
                                "Since " + item.Value.Version, indent);
                            break;
                        case AllowedVersionType.SpecificVersion:
                            LabelledReportLine(builder, "Product Version:",
                                item.Value.Version.ToString('.'), indent);
                            break;
                    }
                }
            // Both branches print the grace state; only the line style differs. The state name is
            // upper-cased with underscores turned into spaces, so a member named Grace_Period
            // would print as GRACE PERIOD.
            if (license.IsGraceVersionAllowed(sysInfo, out GraceVersionState graceState))
                ActiveReportLine(builder, "Allowed Grace Version State: ", 
                    graceState.ToString().ToUpper().Replace('_', ' '), indent);
            else ErrorReportLine(builder, "Allowed Grace Version State: ", 
                graceState.ToString().ToUpper().Replace('_', ' '), indent);
            // When the hardware id is ignored, fixed text is shown. Otherwise the line gets both
            // the machine's calculated id and the license's hardware id text.
            if (license.IgnoreHardwareId == true)
                ActiveReportLine(builder, "Hardware ID: ", "No specifications",
                    indent);
            else EvalErrReportLine(builder, "Hardware ID: ", hardwareId, 
                license.HardwareIdText, indent);
            // Takes the first non-null of the stored hash, a freshly calculated hash and
            // SafeLicenseHash.
            ReportLine(builder, "License Hash: ", 
                license.LicenseHash ?? license.CalculateLicenseHash() ?? 
                    license.SafeLicenseHash, indent);
            builder.AppendLine();
            // The content is replaced only after every line has been built, so a throw partway
            // through leaves the previous content in place.
            this.content = builder.ToString();
        }


        #endregion


        #region Fields


        private LicenseReportOptions theOptions;
        private string content;


        #endregion

    }

    /// <summary>
    /// A report on an exception to include as part of a tamper report.
    /// </summary>
    sealed class ExceptionReport
        : Report
    {

        #region Properties


        /// <summary>
        /// Gets the exception that is being reported on.
        /// </summary>
        public Exception TheException
        {
            get { return this.theException; }
        }

        /// <summary>
        /// Gets the textual content of the report.
        /// </summary>
        public override string Content
        {
            get { return this.content; }
        }



        #endregion


        #region Init


        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="exception">The exception to report details for.
        /// </param>
        /// <param name="options">The reporting options for the report.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown if 
        /// <paramref name="exception"/> is null.</exception>
        public ExceptionReport(Exception exception, 
            ExceptionReportOptions options)
            : base("Exception Report")
        {
            // Only the exception is required. Null options fall back to a default
            // ExceptionReportOptions.
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            this.theException = exception;
            this.theReportingOptions = options ?? 
                new ExceptionReportOptions();
        }



        #endregion


        #region Methods


        /// <summary>
        /// Builds the report.
        /// </summary>
        public override void Build()
        {
            var ex = this.theException;
            var sb = new ReportWriter();
            var options = this.theReportingOptions;

            // Always need some exception data in the report.
            if (options.IncludeExceptionData)
                addExceptionData(sb);

            // Conditional info sections.
            if (options.IncludeMethodInfo) addMethodInfo(sb);
            // Sections are appended in a fixed order: exception data, then method info, then stack
            // trace. Each appears only when its option flag is set.
            if (options.IncludeStackTrace) addStackTrace(sb);

            // Done, store the report content.
            this.content = sb.ToString();
        }


        /// <summary>
        /// Writes the full type name, then the exception's ToString text, which brings its message
        /// and any stack trace text into this section as well.
        /// </summary>
        private void addExceptionData(ReportWriter sb)
        {
            sb.AppendLine("** Exception Details:");
            var ex = this.theException;
            var exType = ex.GetType();
            sb.AppendLine(this.Indentation + "Type:        "
                + exType.FullName);
            sb.AppendLine(this.Indentation + "Exception ToString:\r\n"
                + ex.ToString());
            sb.AppendLine();
        }

        private void addMethodInfo(ReportWriter sb)
        {
            // Exception data available?
            var ex = this.theException;
            var exIndent = this.Indentation;
            // TargetSite can be null, for example for an exception that was never thrown. In that
            // case the whole method section is omitted, heading included.
            if (ex.TargetSite != null)
            {
                sb.AppendLine("** Method Info:");
                var msite = ex.TargetSite;
                var mdecType = msite.DeclaringType;
                sb.AppendLine(exIndent + "Target Type:  "
                    + mdecType.FullName);
                var mhand = msite.MethodHandle;
                // The handle is printed in hex only when it is non-zero. "X2" pads to at least two
                // digits, so larger handles print at their full width.
                if (mhand.Value != IntPtr.Zero)
                    sb.AppendLine(exIndent + "Target Handle: "
                        + mhand.Value.ToString("X2"));
                // The parameter line and its trailing blank line are written only for methods that
                // have parameters.
                var frParams = msite.GetParameters();
                if (frParams.Length > 0)
                {
                    var pList = getParameterList(frParams);
                    sb.AppendLine(exIndent + pList);
                    sb.AppendLine();
                }
            }
        }

        private void addStackTrace(ReportWriter sb)
        {
            // Exception data available?
            var ex = this.theException;
            var exIndent = this.Indentation;
            // StackTrace is null for an exception that was never thrown, and then this section is
            // skipped. Passing true asks the trace to capture file information, which the line and
            // column entries below read.
            if (ex.StackTrace != null)
            {
                sb.AppendLine("** Exception Stack Trace:");
                var strace = new StackTrace(this.theException,
                    true);
                var sframes = strace.GetFrames();
                foreach (var sframe in sframes)
                {

                    // Write this stack frame.
                    sb.AppendLine();
                    // Each frame gets a blank line, then its declaring type, method handle,
                    // optional parameter list, and line and column.
                    var fmethod = sframe.GetMethod();
                    var fmthType = fmethod.DeclaringType;
                    sb.AppendLine(exIndent + "Type:    "
                        + fmthType.FullName);
                    sb.AppendLine(exIndent + "Handle:  "
                        + fmethod.MethodHandle.Value.ToString("X2"));
                    var fparams = fmethod.GetParameters();
                    if (fparams.Length > 0)
                    {
                        var pList = getParameterList(fparams);
                        sb.AppendLine(exIndent + pList);
                    }
                    // GetFileLineNumber and GetFileColumnNumber return 0 when no file information
                    // is available for the frame, so zeros appear instead of positions.
                    sb.AppendLine(exIndent + "Line #:  " +
                        Convert.ToString(sframe.GetFileLineNumber()));
                    sb.AppendLine(exIndent + "Column #:  " +
                        Convert.ToString(sframe.GetFileColumnNumber()));
                }
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Joins the parameters as "TypeFullName name" separated by ", ". For (int count = 5,
        /// string label) this gives "System.Int32 count = 5, System.String label".
        /// </summary>
        private string getParameterList(System.Reflection.ParameterInfo[] frParams)
        {
            var pList = string.Empty;
            for (var i = 0; i < frParams.Length; i++)
            {
                if (i > 0) pList += ", ";
                var fparam = frParams[i];
                var fpType = fparam.ParameterType;
                pList += fpType.FullName + " " + fparam.Name;
                // A default is appended only for value-type parameters that have a non-null
                // default, so reference-type defaults such as strings are never shown.
                if (fpType.IsValueType && fparam.HasDefaultValue
                    && fparam.DefaultValue != null)
                    pList += " = " + fparam.DefaultValue.ToString();
            }
            // Returns an empty string for an empty array. The callers only invoke this when at
            // least one parameter exists.
            return pList;
        }


        #endregion


        #region Fields


        /// <summary>
        /// Never null after construction, because the constructor substitutes default options.
        /// </summary>
        private ExceptionReportOptions theReportingOptions;
        private Exception theException;
        private string content;


        #endregion

    }
}
