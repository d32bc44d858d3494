/*
 * Packs two strings, an integer and an optional byte array into one byte array with a
 * BinaryWriter, and hands it to the base class through MarshallCore. Demarshall reads the same
 * fields back, in the same order, from GetMarshalledData. The provider returns a new
 * StringLicenseBuilder on each call.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
    sealed internal class StringLicenseDataBuffer : LicenseDataBuffer
    {
        #region properties

        public string StringData { get; set; }

        public string FixedString { get; set; }

        public byte[] BinaryData { get; set; }

        public int ByteArrayLen { get; set; }

        public bool HasStringData { get { return StringData != null; } }

        #endregion

        #region Constructors

        public StringLicenseDataBuffer(string id)
            : base(id)
        {
        }

        #endregion

        public void Marshall()
        {
            MemoryStream outputStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(outputStream);

            try
            {
                // BinaryWriter.Write(string) throws on null, so StringData and FixedString must be
                // set before marshalling.
                writer.Write(StringData);
                writer.Write(FixedString);
                writer.Write(ByteArrayLen);
                // The length goes before the bytes so Demarshall knows how many to read. For
                // example, a 3-byte array writes 3 and then the three bytes, while a null or empty
                // array writes only 0.
                if (!BinaryData.IsNullOrEmpty())
                {
                    writer.Write(BinaryData.Length);
                    writer.Write(BinaryData);
                }
                else
                {
                    writer.Write(0);
                }

                MarshallCore(outputStream.ToArray());
            }
            finally
            {
                if (writer != null) ((IDisposable)writer).Dispose();
            }
        }

        public void Demarshall()
        {
            MemoryStream inputStream = new MemoryStream(GetMarshalledData());
            BinaryReader reader = new BinaryReader(inputStream);

            try
            {
                // Reads must follow the exact order of the writes in Marshall, or every later
                // field is misread.
                StringData = reader.ReadString();
                FixedString = reader.ReadString();
                ByteArrayLen = reader.ReadInt32();

                int length = reader.ReadInt32();
                if (length > 0)
                {
                    BinaryData = reader.ReadBytes(length);
                }
                else
                {
                    // A zero length gives an empty array rather than null, so a null BinaryData
                    // comes back empty after a round trip.
                    BinaryData = new byte[0];
                }
            }
            finally
            {
                if (reader != null) ((IDisposable)reader).Dispose();
            }
        }
    }

    /// <summary>
    /// Provides the license builder for StringLicense objects
    /// </summary>
    sealed internal class StringLicenseProvider : ILicenseBuilderProvider<StringLicense>
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new StringLicenseBuilder();
        }
    }
}
