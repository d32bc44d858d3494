/*
 * Reads one PEM block at a time from a TextReader. It checks a begin line for the type, collects
 * colon-separated header lines and base64 body lines up to the matching end marker, then decodes
 * the body.
 */
using System;
using System.IO;
using System.Text;
using Torsavex.Licensing.core.os;

namespace Torsavex.Licensing.core.pem
{
    /// <summary>
    /// A PEM reader, based on OpenSSL with some additional features.
    /// </summary>
    internal class PemReader
    {
        private readonly TextReader reader;

        /// <summary>
        /// Base constructor taking a Stream reader.
        /// </summary>
        public PemReader(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            this.reader = reader;
        }

        /// <summary>
        /// The next available PEM from the stream passed into our constructor.
        /// </summary>
        /// <returns>An encapsulated PEM - null if none left.</returns>
        public PemObject ReadPemObject()
        {
            // Only one line is examined. If it is not a begin line, it is consumed and null is
            // returned.
            var line = reader.ReadLine();
            if (line != null && line.StartsWith(Constants.PemBeginPrefix))
            {
                line = line.Substring(Constants.PemBeginPrefix.Length);
                // The type is the text between the prefix and the first '-'. index>0 rejects an
                // empty type.
                int index = line.IndexOf('-');

                if (index > 0)
                {
                    var type = line.Substring(0, index);
                    return LoadObject(type);
                }
            }
            
            return null;
        }

        private PemObject LoadObject(string type)
        {
            // The end marker includes the type, so a block only closes on an end line for its own
            // type.
            var endMarker = Constants.PemEndPrefix + type;

            var headers = Platform.CreateArrayList();
            var buffer = new StringBuilder();
            string line;
            // The end marker can appear anywhere in the line, not only at its start.
            while ((line = reader.ReadLine()) != null && line.IndexOf(endMarker) == -1)
            {
                var colonIndex = line.IndexOf(':');
                // A line without a colon is base64 body and is appended with surrounding
                // whitespace trimmed.
                if (colonIndex == -1)
                {
                    buffer.Append(line.Trim());
                }
                else
                {
                    var road = line.Substring(0, colonIndex).Trim();
                    // When the prefix is present, the first two characters of the header name are
                    // dropped.
                    if (road.StartsWith(Constants.PemHeaderNamePrefix))
                        road = road.Substring(2);
                    var headerValue = line.Substring(colonIndex + 1).Trim();
                    headers.Add(new PemHeader(road, headerValue));
                }
            }

            // Reaching end of input before the end marker raises IOException.
            if (line == null)
            {
                throw new IOException(endMarker + Constants.PemEndNotFoundMessage);
            }
            // Base64 text is a multiple of 4 characters, so any other length is rejected before
            // decoding.
            if (buffer.Length % 4 != 0)
            {
                throw new IOException(Constants.PemBase64LengthMessage);
            }
            return new PemObject(type, headers, Base64.Decode(buffer.ToString()));
        }
    }
}
