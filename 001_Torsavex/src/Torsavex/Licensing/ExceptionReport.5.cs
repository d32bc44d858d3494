/*
 * Builds a plain-text report for one exception: a header, then a block of trace details for each
 * node in the exception's node tree, then a closing rule. Build runs the steps in a fixed order,
 * and each step reads the text the previous step left in _content. BuildHierarchy must run first,
 * because BuildStackTrace enumerates the node it stores. The trace options chosen at construction
 * decide which details appear for each node.
 */
using System;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class ExceptionReport : Report
    {
        private ExceptionReportOptions _options;
        private Exception _exception;
        private ExceptionReportNode _node;
        private string _content;

        public Exception Exception
        {
            get { return _exception; }
        }

        public override string Content
        {
            get { return _content; }
        }

        internal ExceptionReportNode Node
        {
            get { return _node; }
        }

        /// <summary>
        /// A null options argument is replaced by a default ExceptionReportOptions, so later steps
        /// can read _options.TraceInformation without a null check. The base receives a new GUID
        /// string, which the header then prints as the report ID.
        /// </summary>
        public ExceptionReport(Exception exception, ExceptionReportOptions options)
            : base(Guid.NewGuid().ToString())
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            _exception = exception;
            _options = options ?? new ExceptionReportOptions();
        }

        /// <summary>
        /// The order matters: the node tree must exist before the stack trace is written, the
        /// header must come first because later steps copy _content, and listeners are notified
        /// only once Content is complete.
        /// </summary>
        public override void Build()
        {
            this.BuildHierarchy();
            this.BuildHeader();
            this.BuildStackTrace();
            this.BuildFooter();
            this.NotifyListeners();
        }

        private ExceptionReportNode CreateExceptionReportNode()
        {
            // The node gets the trace level from the options, and ComputeStackTraceByChild runs
            // before the node is handed back, so enumeration in BuildStackTrace sees computed
            // values.
            ExceptionReportNode node = new ExceptionReportNode(_exception, _options.TraceInformation);
            node.ComputeStackTraceByChild();
            return node;
        }

        private void BuildHierarchy()
        {
            _node = this.CreateExceptionReportNode();
        }

        private void BuildHeader()
        {
            StringBuilder content = new StringBuilder();
            DateTime currentUtcDateTime = DateTime.UtcNow;

            // Named placeholders are filled from the anonymous object's properties. The time is
            // UTC, written as a two-digit day, abbreviated month, four-digit year and 24-hour
            // time, so reports from different zones line up.
            content.AppendFormatted("Date (utc): {time}{crlf}Application Domain: {domain}{crlf}Report ID: {id}{crlf}Source: {source}{crlf}Message: {message}", new
            {
                crlf = Constants.CRLF,
                time = currentUtcDateTime.ToString("dd-MMM-yyyy HH:mm:ss"),
                domain = AppDomain.CurrentDomain.FriendlyName,
                id = this.Id,
                source = _exception.Source,
                message = _exception.Message
            });

            _content = content.ToString();
        }

        private void BuildStackTrace()
        {
            // Starts from the header text, so this step depends on BuildHeader having set
            // _content.
            StringBuilder content = new StringBuilder(_content);

            foreach (ExceptionReportNode node in _node)
            {
                // Nodes with no trace information add nothing, not even the dashed separator.
                if (node.TraceInformation == TraceInformationOptions.None)
                    continue;

                content.AppendFormatted("{crlf}{crlf}{linebreak}{crlf}", new
                {
                    crlf = Constants.CRLF,
                    linebreak = new string('-', 40)
                });

                content.AppendFormatted("Target Site: {method}{crlf}", new
                {
                    crlf = Constants.CRLF,
                    method = node.TargetSite
                });

                if ((node.TraceInformation & TraceInformationOptions.TypeNames) != 0)
                {
                    content.AppendFormatted("Declaring Type: {type}{crlf}", new
                    {
                        crlf = Constants.CRLF,
                        type = node.ReflectedType
                    });
                }

                if ((node.TraceInformation & TraceInformationOptions.FileNames) != 0)
                {
                    content.AppendFormatted("File: {filename}{crlf}", new
                    {
                        crlf = Constants.CRLF,
                        filename = node.FileName
                    });
                }

                // A line number is written only when both FileNames and LineNumbers are set. For
                // example, FileNames alone gives a File line but no Line Number line, and
                // LineNumbers alone gives neither.
                if ((node.TraceInformation & (TraceInformationOptions.FileNames | TraceInformationOptions.LineNumbers)) == (TraceInformationOptions.FileNames | TraceInformationOptions.LineNumbers))
                {
                    content.AppendFormatted("Line Number: {line}{crlf}", new
                    {
                        crlf = Constants.CRLF,
                        line = node.LineNumber
                    });
                }
            }

            _content = content.ToString();
        }

        private void BuildFooter()
        {
            StringBuilder content = new StringBuilder(_content);

            if (_exception != null)
            {
                // Closes the report with a blank line and the same 40-dash rule that opens each
                // trace block.
                content.AppendFormatted("{crlf}{crlf}{linebreak}", new
                {
                    crlf = Constants.CRLF,
                    linebreak = new string('-', 40)
                });
            }

            _content = content.ToString();
        }
    }
}
