/*
 * Builds a license report that requires options; unlike ExceptionReport, a null options argument
 * throws instead of falling back to defaults.
 */
using System;

namespace Torsavex.Licensing
{
	sealed class LicenseReport : Report
	{

		public LicenseReport(LicenseReportOptions options) : base(StringTable.GetStringCode(42424))
		{
			if (options == null) throw new ArgumentNullException(StringTable.GetStringCode(41579));

			this.options = options;
		}

		private LicenseReportOptions options;
		private ReportBuilder builder;
		private string content;

	}
}
