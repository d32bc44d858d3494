/*
 * Parses PEM text from a TextReader: a BEGIN line naming the type, then header lines and base64
 * lines up to the matching END line. The base64 text is decoded with vyxtngwt.jowgotsl and
 * returned with the type and headers as a vyxtngwp.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <exception cref="ArgumentNullException"><c>aReader</c> is null</exception>
    internal class vyxtngwr
    {
        private readonly TextReader reader;

        /// <exception cref="ArgumentNullException"><c>aReader</c> is null</exception>
        public vyxtngwr(TextReader aReader)
        {
            if (aReader == null)
                throw new ArgumentNullException("aReader");
            reader = aReader;
        }

        public vyxtngwp xgcsormo()
        {
            string iLine = this.reader.ReadLine();
            // Only the next line is read; if it is not a BEGIN line, or the type is empty, the
            // result is null and that line is consumed.
            if (iLine != null && iLine.StartsWith("-----BEGIN "))
            {
                iLine = iLine.Substring("-----BEGIN ".Length);
                // The type ends at the first '-': "-----BEGIN PUBLIC KEY-----" gives "PUBLIC KEY".
                int iIndex = iLine.IndexOf('-');
                if (iIndex > 0)
                {
                    string iType = iLine.Substring(0, iIndex);
                    return this.ReadPemObject(iType);
                }
            }
            return null;
        }


        private vyxtngwp ReadPemObject(string aType)
        {
            string iEndMarker = "-----END " + aType;
            var iHeaders = vyxtngwi.sboofnrq();
            StringBuilder iBuffer = new StringBuilder();
            string iLine;

            // Any line containing the END marker ends the loop, even with text before or after it.
            while ((iLine = this.reader.ReadLine()) != null && iLine.IndexOf(iEndMarker) == -1)
            {
                // Base64 text never contains ':', so a colon marks a header line; other lines,
                // blank ones included, are trimmed and joined as data.
                int iFirstColon = iLine.IndexOf(':');
                if (iFirstColon == -1)
                {
                    iBuffer.Append(iLine.Trim());
                }
                else
                {
                    string iHeader = iLine.Substring(0, iFirstColon).Trim();
                    // A leading "X-" is removed, so a header read as "X-Foo" is stored, and later
                    // written by vyxtngws, as "Foo".
                    if (iHeader.StartsWith("X-")) iHeader = iHeader.Substring(2);
                    string iValue = iLine.Substring(iFirstColon + 1).Trim();

                    iHeaders.Add(new vyxtngwo(iHeader, iValue));
                }
            }

            // A null line means the text ended before the END marker was found.
            if (iLine == null)
            {
                throw new IOException(iEndMarker + " not found");
            }

            // Base64 comes in groups of four chars, so a total length not divisible by 4 means
            // data is missing.
            if (iBuffer.Length % 4 != 0)
            {
                throw new IOException("base64 data appears to be truncated");
            }

            return new vyxtngwp(aType, iHeaders, vyxtngwt.jowgotsl(iBuffer.ToString()));
        }
    }
}
