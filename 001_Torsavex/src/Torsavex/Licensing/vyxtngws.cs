/*
 * Writes a vyxtngwp as PEM text: a BEGIN line, any headers followed by a blank line, the base64
 * body in lines of at most 64 chars, and an END line. Base64 encoding is done by
 * vyxtngwt.jowgotsk.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngws
    {
        private readonly TextWriter writer;

        private readonly int newLineLength;

        /// <summary>
        /// Holds one output line of base64 text; its length of 64 sets the line width.
        /// </summary>
        private char[] buffer = new char[64];

        public vyxtngws(TextWriter aWriter)
        {
            if (aWriter == null)
                throw new ArgumentNullException("aWriter");
            this.writer = aWriter;
            this.newLineLength = vyxtngwi.eamedvml.Length;
        }

        public void lmiwoehy(vyxtngwq aObject)
        {
            vyxtngwp iObject = aObject.mvlqrdyf();
            this.WriteBeginMarker(iObject.oedjprie);
            // The blank separator line is written only when there are headers, so an object with
            // none goes straight from the BEGIN line to the data.
            if (iObject.oedjprif.Count > 0)
            {
                foreach (vyxtngwo iHeader in iObject.oedjprif)
                {
                    this.writer.Write(iHeader.sjdtutpr);
                    this.writer.Write(": ");
                    this.writer.WriteLine(iHeader.sjdtutps);
                }
                this.writer.WriteLine();
            }
            this.WriteEncoded(iObject.oedjprig);
            this.WriteEndMarker(iObject.oedjprie);
        }

        private void WriteEncoded(byte[] aData)
        {
            // The encoder returns base64 as bytes; each one is an ASCII char, so casting to char
            // below yields the text.
            aData = vyxtngwt.jowgotsk(aData);

            for (int i = 0; i < aData.Length; i += this.buffer.Length)
            {
                int index = 0;

                while (index != this.buffer.Length)
                {
                    if (i + index >= aData.Length)
                    {
                        break;
                    }
                    this.buffer[index] = (char)aData[i + index];
                    index++;
                }

                // Example: 100 encoded chars give a line of 64 and a line of 36; empty data writes
                // no data lines.
                this.writer.WriteLine(this.buffer, 0, index);
            }
        }

        private void WriteBeginMarker(string aType)
        {
            this.writer.WriteLine("-----BEGIN " + aType + "-----");
        }

        private void WriteEndMarker(string aType)
        {
            this.writer.WriteLine("-----END " + aType + "-----");
        }
    }
}
