/*
 * Turns one exception into a plain-text report. The constructor rejects a null exception and uses
 * default options when none are given. Build writes the title, the main exception and then its
 * nested exceptions into a fresh lmsfghbf buffer, and keeps the resulting string, which Content
 * returns. Content stays null until Build has run, and each Build call replaces it. An
 * AggregateException is reported as a count followed by each of its direct InnerExceptions. Any
 * other exception is followed by its InnerException chain, walked to the end.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace Torsavex.Licensing
{
    internal sealed class ExceptionReport : Report
    {
        private ExceptionReportOptions options;
        private Exception exception; // validation exception

        private string content;


        [SuppressMessage("Design", "CA1065:Do not raise exceptions in unexpected locations", Justification = "<Pending>")]
        public ExceptionReport(Exception ex, ExceptionReportOptions options)
            : base(lmsfghmz.obehuwys(3142))
        {
            // Checked here because every Write method reads members of the stored exception and
            // would otherwise throw NullReferenceException partway through Build.
            if (ex == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(3126));

            exception = ex;
            this.options = options ?? new ExceptionReportOptions();
        }

        /// <summary>
        /// Gets the validation exception.
        /// </summary>
        /// <value>The validation exception.</value>
        public Exception Exception
        {
            get { return exception; }
        }

        /// <summary>
        /// Gets the content of the report.
        /// </summary>
        /// <value>The content.</value>
        public override string Content
        {
            get { return content; }
        }

        /// <summary>
        /// Builds the report contents.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "<Pending>")]
        public override void Build()
        {
            lmsfghbf output = new lmsfghbf();

            // report header
            WriteReportTitle(output);

            // exceptions and inner exceptions
            WriteException(output);
            // Must run after WriteException so nested exceptions appear below the one that wraps
            // them.
            WriteInnerExceptions(output);

            content = output.ToString();
        }

        /// <summary>
        /// Writes the exception.
        /// </summary>
        /// <param name="output">The output.</param>
        private void WriteException(lmsfghbf output)
        {
            output.WriteLine(lmsfghmz.obehuwys(3080));

            // An aggregate gets a count line instead of its own type names; its children are
            // written one by one by WriteInnerExceptions.
            if (exception is AggregateException)
            {
                AggregateException aggregate = (AggregateException)exception;
                output.WriteLine(lmsfghmz.obehuwys(3043) + aggregate.InnerExceptions.Count + lmsfghmz.obehuwys(3006));
            }
            else
            {
                Type type = exception.GetType();

                output.WriteLine(lmsfghmz.obehuwys(3643) + type.FullName);
                output.WriteLine(lmsfghmz.obehuwys(3609) + type.AssemblyQualifiedName);
            }

            output.WriteLine(lmsfghmz.obehuwys(4632) + exception.Source);
            output.WriteLine(lmsfghmz.obehuwys(4598) + exception.Message);

            // StackTrace is null for an exception that was never thrown, so the stack section is
            // left out rather than written empty.
            if (exception.StackTrace != null)
            {
                output.WriteLine(lmsfghmz.obehuwys(4564));
                output.WriteLine(exception.StackTrace);
            }
        }

        /// <summary>
        /// Writes the child exceptions or the inner exceptions.
        /// </summary>
        /// <param name="output">The output.</param>
        private void WriteInnerExceptions(lmsfghbf output)
        {
            // Zero-based position printed in each child's heading; with three children the
            // headings carry 0, 1 and 2.
            int index = 0;

            if (exception is AggregateException)
            {
                AggregateException aggregate = (AggregateException)exception;

                // Only the direct children are written; a child's own InnerException chain or
                // nested aggregate members are not followed here.
                foreach (Exception child in aggregate.InnerExceptions)
                {
                    output.WriteLine(lmsfghmz.obehuwys(4463) + index + lmsfghmz.obehuwys(3160));

                    Type type = child.GetType();

                    output.WriteLine(lmsfghmz.obehuwys(3643) + type.FullName);
                    output.WriteLine(lmsfghmz.obehuwys(3609) + type.AssemblyQualifiedName);
                    output.WriteLine(lmsfghmz.obehuwys(4632) + child.Source);
                    output.WriteLine(lmsfghmz.obehuwys(4598) + child.Message);

                    if (child.StackTrace != null)
                    {
                        output.WriteLine(lmsfghmz.obehuwys(4432));
                        output.WriteLine(child.StackTrace);
                    }

                    index++;
                }
            }
            else
                WriteInnerException(output);
        }

        /// <summary>
        /// Writes the chain of inner exceptions.
        /// </summary>
        /// <param name="output">The output.</param>
        private void WriteInnerException(lmsfghbf output)
        {
            // Starts at the first inner exception because WriteException already wrote the outer
            // one; with no inner exception nothing is added.
            Exception ex = exception.InnerException;

            while (ex != null)
            {
                output.WriteLine(lmsfghmz.obehuwys(4530));

                Type type = ex.GetType();

                output.WriteLine(lmsfghmz.obehuwys(3643) + type.FullName);
                output.WriteLine(lmsfghmz.obehuwys(3609) + type.AssemblyQualifiedName);
                output.WriteLine(lmsfghmz.obehuwys(4632) + ex.Source);
                output.WriteLine(lmsfghmz.obehuwys(4598) + ex.Message);

                if (ex.StackTrace != null)
                {
                    output.WriteLine(lmsfghmz.obehuwys(4432));
                    output.WriteLine(ex.StackTrace);
                }

                // Stepping to the next link ends the loop at an exception with no inner one: if A
                // wraps B and B wraps C, B and then C are written.
                ex = ex.InnerException;
            }
        }
    }
}
