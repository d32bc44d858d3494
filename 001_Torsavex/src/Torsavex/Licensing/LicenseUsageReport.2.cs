using System;

namespace Torsavex.Licensing
{
	/// <summary>
	/// A license usage report is a report about a license and its usage.
	/// </summary>
	internal sealed class LicenseUsageReport : Report
	{
		//---------------------------------------------------------------------
		#region Fields

		private LicenseUsageReportOptions options;
		private Node root;
		private string content;

		//---------------------------------------------------------------------
		#endregion

		//---------------------------------------------------------------------
		#region Properties

		/// <summary>
		/// Gets the report content.
		/// </summary>
		/// <value>The license usage report contents.</value>
		/// <seealso cref="Report.BaseAddress"/>
		public override string Content {
			// Optimization for subsequent calls.
			get {
				if (content == null) {
					content = root.ToString();
				}
				return content;
			}
		}

		/// <summary>
		/// Gets the base address of the service endpoint (used as base address when posting the report).
		/// </summary>
		/// <value>The base address of the service endpoint.</value>
		public override string BaseAddress {
			get { return ReportingServices.BaseAddressForLicenseUsage; }
		}

		/// <summary>
		/// Gets the report node.
		/// </summary>
		/// <value>The report node.</value>
		internal Node Node {
			get { return root; }
		}

		#endregion


		//---------------------------------------------------------------------
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseUsageReport"/> class using the specified options.
		/// </summary>
		/// <param name="options">Options used to initialize the report.</param>
		/// <exception cref="ArgumentNullException"><paramref name="options"/> is null.</exception>
		public LicenseUsageReport(LicenseUsageReportOptions options)
			: base(ReportNames.LicenseUsage)
		{
			if (options == null) {
				throw new ArgumentNullException(nameof(options));
			}
			this.options = options;
		}

		#endregion


		//---------------------------------------------------------------------
		#region Methods

		public override void Build()
		{
			root = new Node();
			root.Formatted = options.Formatted;
			content = null;

			AddProperties();
			AddLicenseInformation();
			AddEnvironmentInformation();
			AddSystemInformation();

			var report = CreateReportNode();
			var entry = new NodeItem("license", root);
			report.Add(entry);
			root = report;
		}

		private Node CreateReportNode()
		{
			var node = new Node { Formatted = options.Formatted };
			node.Add(REPORT_CANON, "license-usage");
			node.Add(REPORT_FORMAT, FormatVersion);
			node.Add(REPORT_TIME, Date ?? DateTime.UtcNow);
			return node;
		}

		private void AddProperties()
		{
			try {
				Node.Add(REPORT_PROPERTY_NAME, Properties);
			}
			catch {
				// Just eat it.
			}
		}

		private void AddLicenseInformation()
		{
			try {
				new LicenseUsageHandler(Node, options.License).Handle();
			}
			catch {
				// Just eat it.
			}
		}

		private void AddEnvironmentInformation()
		{
			try {
				new EnvironmentHandler(Node, options.Environment).Handle();
			}
			catch {
				// Just eat it.
			}
		}

		private void AddSystemInformation()
		{
			try {
				new SystemHandler(Node, options.System).Handle();
			}
			catch {
				// Just eat it.
			}
		}

		#endregion
	}
}
