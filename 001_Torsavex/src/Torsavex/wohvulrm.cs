/*
 * Builds a license report. Build creates a fresh document and fills it with property, license,
 * environment and system sections, then wraps it as the body of a header document that carries a
 * version and a timestamp. Each section is written by its own helper, whose exceptions are
 * discarded, so one failing section leaves the others intact. Content turns the final document
 * into a string once and caches it until the next Build.
 */
using System;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulrm : Report
        {
            LicenseReportOptions options;
            wohvulsk document;
            string content;

            /// <summary>
            /// Needs Build to have run first, since the string comes from the document that Build
            /// creates; the cached string is reused until Build clears it.
            /// </summary>
            public override string Content
            {
                get
                {
                    if (content == null)
                    {
                        content = document.ToString();
                    }

                    return content;
                }
            }

            internal wohvulsk msjporxq
            {
                get { return document; }
            }

            public wohvulrm(LicenseReportOptions options) : base(wohvumdg.wwilrnpc("", 57938))
            {
                if (options == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 62977));
                }

                this.options = options;
            }

            public override void Build()
            {
                document = new wohvulsk();
                document.acnqaomz = options.Formatted;
                // Clears the cache so that Content reflects this build rather than an earlier one.
                content = null;

                AddProperties();
                AddLicenses();
                AddEnvironment();
                AddSystem();

                // The header is created only after the sections are written, because the helpers
                // write through msjporxq, which must still return the body document while they
                // run.
                wohvulsk header = CreateHeader();
                wohvulsi body = new wohvulsi(wohvumdg.wwilrnpc("", 62042), document);
                header.Add(body);

                document = header;
            }

            wohvulsk CreateHeader()
            {
                wohvulsk header = new wohvulsk();
                header.acnqaomz = options.Formatted;

                header.jdivnnrg(wohvumdg.wwilrnpc("", 58349), wohvumdg.wwilrnpc("", 61206));
                header.jdivnnrg(wohvumdg.wwilrnpc("", 59647), FormatVersion);
                // Falls back to the current UTC time when the report has no Date set.
                header.jdivnnrg(wohvumdg.wwilrnpc("", 61540), Date ?? DateTime.UtcNow);

                return header;
            }

            void AddProperties()
            {
                // Any exception is discarded so that the remaining sections still get added.
                try
                {
                    msjporxq.jdivnnrg(wohvumdg.wwilrnpc("", 59223), Properties);
                }
                catch
                {
                }
            }

            void AddLicenses()
            {
                try
                {
                    (new wohvulre(msjporxq, options)).whilpiot();
                }
                catch
                {
                }
            }

            void AddEnvironment()
            {
                try
                {
                    (new wohvulrc(msjporxq, options.Environment)).whilpiot();
                }
                catch
                {
                }
            }

            void AddSystem()
            {
                try
                {
                    (new wohvulrj(msjporxq, options.System)).whilpiot();
                }
                catch
                {
                }
            }
        }
    }
}
