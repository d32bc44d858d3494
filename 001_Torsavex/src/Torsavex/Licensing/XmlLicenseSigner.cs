/*
 * Computes a SHA-256 hash of license XML after copying it through an XmlWriter, taking the XML
 * either as an XContainer or as a string. Both public overloads build an XmlReader and share the
 * private overload, so both forms are hashed by the same rewriting rules.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseSigner
    {
        private bool IsPortable;

        public XmlLicenseSigner()
        { }

        public byte[] ComputeHash(XContainer licenseElement)
        {
            using (var reader = licenseElement.CreateReader())
            {
                return this.ComputeHash(reader);
            }
        }

        public byte[] ComputeHash(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                return this.ComputeHash(reader);
            }
        }

        private byte[] ComputeHash(XmlReader reader)
        {
            using (var stream = new MemoryStream())
            {
                // UTF-8 without a byte order mark keeps BOM bytes out of the hashed data.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    this.CopyXml(reader, writer);
                }

                // The writer is disposed before hashing so that its buffered output has been
                // flushed into the stream; hashing inside the writer's using block could miss the
                // tail.
                using (var hashProvider = SHA256.Create())
                {
                    return hashProvider.ComputeHash(stream.ToArray());
                }
            }
        }

        private void CopyXml(XmlReader reader, XmlWriter writer)
        {
            // WriteNode copies from the reader's current node; passing true also copies any
            // default attributes the reader reports.
            writer.WriteNode(reader, true);
        }
    }
}
