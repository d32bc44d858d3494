/*
 * Builds a text report for a single exception. The constructor rejects a null exception and falls
 * back to default options when none are given. Build starts a fresh ReportBuilder, runs the
 * header, exceptions, system and .NET sections in that order, and then stores the builder's text
 * as Content. Until Build runs, both Content and Builder are null.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class ExceptionReport : Report
    {
        private readonly ExceptionReportOptions options;
        private readonly Exception exception;
        private ReportBuilder builder;
        private string content;

        public Exception Exception => this.exception;

        public override string Content => this.content;

        internal ReportBuilder Builder => this.builder;

        public ExceptionReport(Exception exception, ExceptionReportOptions options)
            : base(nameof(ExceptionReport))
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));

            this.exception = exception;
            // A null options argument becomes a default-constructed ExceptionReportOptions, so the
            // field is never null.
            this.options = options ?? new ExceptionReportOptions();
        }

        public override void Build()
        {
            // Each Build call starts a new builder, so calling it again replaces the earlier
            // content instead of appending to it.
            this.builder = this.CreateBuilder();

            this.BuildHeader();
            this.BuildExceptions();
            this.BuildSystemInformation();
            this.BuildDotNetInformation();

            this.content = this.builder.ToString();
        }

        private ReportBuilder CreateBuilder()
        {
            return new ReportBuilder();
        }

        private void BuildHeader()
        {
            
        }

        private void BuildExceptions()
        {
            
        }

        private void BuildSystemInformation()
        {

        }

        private void BuildDotNetInformation()
        {

        }
    }
}
