using System;
using System.IO;
using Torsavex.Licensing.core.os;

namespace Torsavex.Licensing.core.pem
{
    /// <summary>
    /// A generic PEM writer, based on RFC 1421
    /// </summary>
    internal sealed class PemWriter
    {
        private readonly TextWriter writer;
        private readonly int newLineLength;
        /// <summary>
        /// The buffer length sets the body line width, 64 characters.
        /// </summary>
        private char[] buffer = new char[64];

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="writer">output stream to use.</param>
        public PemWriter(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof (writer));

            this.writer = writer;
            newLineLength = Platform.NewLine.Length;
        }

        /// <summary>
        /// Write the full contents of an <see cref="PemObject"/> object to our stream.
        /// </summary>
        ///<param name="obj">an <see cref="PemObject"/> object.</param>
        public void WriteObject(IPemObjectGenerator obj)
        {
            var pemObject = obj.Generate();

            WritePreEncapsulationBoundary(pemObject.Type);

            // A blank line after the headers is written only when headers exist.
            if (pemObject.Headers.Count > 0)
            {
                // Each entry is cast to PemHeader, so an entry of another type throws.
                foreach (PemHeader header in pemObject.Headers)
                {
                    writer.Write(header.Name);
                    writer.Write(Constants.PemHeaderSeparator);
                    writer.WriteLine(header.Value);
                }

                writer.WriteLine();
            }

            WriteEncoded(pemObject.Content);

            WritePostEncapsulationBoundary(pemObject.Type);
        }

        /// <summary>
        /// Write the start tag line.
        /// </summary>
        private void WritePreEncapsulationBoundary(string type)
        {
            // The line ending comes from the writer's NewLine.
            writer.WriteLine(Constants.PemBeginBoundaryPrefix + type + Constants.PemBeginBoundarySuffix);
        }

        /// <summary>
        /// Write the stop tag line.
        /// </summary>
        private void WritePostEncapsulationBoundary(string type)
        {
            writer.WriteLine(Constants.PemEndBoundaryPrefix + type + Constants.PemEndBoundarySuffix);
        }

        private void WriteEncoded(byte[] bytes)
        {
            // Base64 output is ASCII, so casting each byte to char gives the same text.
            bytes = Base64.Encode(bytes);

            // Example: 100 bytes become 136 characters, written as lines of 64, 64 and 8. Empty
            // content writes no body lines.
            for (var offset = 0; offset < bytes.Length; offset += buffer.Length)
            {
                var count = 0;

                while (count != buffer.Length)
                {
                    if (offset + count >= bytes.Length)
                    {
                        break;
                    }
                    buffer[count] = (char)bytes[offset + count];
                    ++count;
                }

                // Only count characters are written, so stale characters left in the buffer are
                // never emitted.
                writer.WriteLine(buffer, 0, count);
            }
        }
    }
}
