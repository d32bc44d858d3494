using System;

namespace Torsavex.Licensing
{
	/// <summary>
	/// An exception report is a generic report about a specified exception.
	/// </summary>
	internal sealed class ExceptionReport : Report
	{
		//---------------------------------------------------------------------
		#region Fields

		private ExceptionReportOptions options;
		private Exception exception;
		private Node root;
		private string content;

		//---------------------------------------------------------------------
		#endregion

		//---------------------------------------------------------------------
		#region Properties

		/// <summary>
		/// Gets the exception instance the report is based on.
		/// </summary>
		/// <value><see cref="Exception"/> instance the report is based on.</value>
		public Exception Exception {
			get { return exception; }
		}

		/// <summary>
		/// Gets the report content.
		/// </summary>
		/// <value>The exception report contents.</value>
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
			get { return ReportingServices.BaseAddressForExceptions; }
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
		/// Initializes a new instance of the <see cref="ExceptionReport"/> class using the specified options.
		/// </summary>
		/// <param name="exception">The exception to generate report for.</param>
		/// <param name="options">Options used to initialize the report.</param>
		/// <exception cref="ArgumentNullException"><paramref name="exception"/> is null -or- <paramref name="options"/> is null.</exception>
		public ExceptionReport(Exception exception, ExceptionReportOptions options)
			: base(ReportNames.Exception)
		{
			if (exception == null) {
				throw new ArgumentNullException(nameof(exception));
			}
			if (options == null) {
				throw new ArgumentNullException(nameof(options));
			}

			this.exception = exception;
			this.options = options;
		}

		#endregion


		public override void Build()
		{
			root = new Node();
			root.Formatted = options.Formatted;
			content = null;

			AddProperties();
			AddExceptionInformation();
			AddEnvironmentInformation();
			AddSystemInformation();

			var report = CreateReportNode();
			var entry = new NodeItem(REPORT_EXCEPTION_ENTRY, root);
			report.Add(entry);
			root = report;
		}

		private Node CreateReportNode()
		{
			var node = new Node();
			node.Formatted = options.Formatted;
			node.Add(REPORT_CANON, Format);
			node.Add(REPORT_FORMAT, FormatVersion);
			node.Add(REPORT_TIME, Date ?? DateTime.UtcNow);

			var configuration = TorsavexReporting.Instance.Configuration;
			if (configuration.License != null && !string.IsNullOrEmpty(configuration.License.Id)) {
				node.Add(REPORT_LICENSE_ID, configuration.License.Id);
			}
			return node;
		}

		private void AddProperties()
		{
			try {
				var properties = Properties;
				if (properties.Count == 0) {
					return;
				}
				Node.Add(REPORT_PROPERTY_NAME, properties);
			}
			catch {
				// Just eat it.
			}
		}

		private void AddExceptionInformation()
		{
			var error = Exception;
			if (error == null) {
				return;
			}
			try {
				Node exceptionNode = Zap.Error(error, true, true);
				Node.Add(REPORT_EXCEPTION, exceptionNode);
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

		private void AddEnvironmentInformation()
		{
			try {
				new EnvironmentHandler(Node, options.Environment).Handle();
			}
			catch {
				// Just eat it.
			}
		}
	}
}
