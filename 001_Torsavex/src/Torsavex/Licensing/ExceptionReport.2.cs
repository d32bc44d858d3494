/*
 * Wraps a non-null exception in a report, using default options when none are given.
 */
using System;

namespace Torsavex.Licensing
{
	sealed class ExceptionReport : Report
	{

		public ExceptionReport(Exception exception, ExceptionReportOptions options) : base(StringTable.GetStringCode(42408))
		{
			if (exception == null) throw new ArgumentNullException(StringTable.GetStringCode(41561));

			this.exception = exception;
			// A null options argument gets a new default instance, so options is never null after
			// construction.
			this.options = options==null ? new ExceptionReportOptions() : options;
		}

		private ExceptionReportOptions options;
		private Exception exception;
		private ReportBuilder builder;
		private string content;

	}
}
