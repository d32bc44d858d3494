using System.Collections;
using Torsavex.Licensing.core.os;

namespace Torsavex.Licensing.core.pem
{
    /// <summary>
    /// A generic PEM object, with an encoding type (RFC# or OpenSSL) and a sequence of headers and content octets.
    /// </summary>
    internal sealed class PemObject : IPemObjectGenerator
    {
        private string type;
        private IList headers;
        private byte[] content;

        /// <summary>
        /// This overload starts with an empty header list.
        /// </summary>
        public PemObject(string type, byte[] content)
            : this(type, Platform.CreateArrayList(), content)
        {
        }

        /// <summary>
        /// Construct a generic PEM object, with an encoding type (RFC# or OpenSSL) and a sequence of headers and content octets.
        /// </summary>
        /// <param name="type">the PEM type to be emitted in the prefix/suffix lines.</param>
        /// <param name="headers">a sequence of SSLeay/JCE style headers for encapsulation.</param>
        /// <param name="content">the binary encoding content.</param>
        public PemObject(string type, IList headers, byte[] content)
        {
            this.type = type;
            // Copying the list keeps later changes to the caller's list out of this object. A null
            // list throws.
            this.headers = Platform.CreateArrayList(headers);
            // Content is not copied, so the caller and this object share one array.
            this.content = content;
        }

        /// <summary>
        /// Return the encoding type (in the prefix/suffix lines).
        /// </summary>
        public string Type
        {
            get { return type; }
        }

        /// <summary>
        /// Return the headers associated with this encapsulation.
        /// </summary>
        /// <returns>
        /// An <see cref="IList" /> of <see cref="PemHeader"/>.
        /// </returns>
        public IList Headers
        {
            // This returns the internal list itself, and changes to it reach PemWriter. Each entry
            // must be a PemHeader, or writing throws.
            get { return headers; }
        }

        /// <summary>
        /// Return the binary encoding content of this encapsulation.
        /// </summary>
        public byte[] Content
        {
            get { return content; }
        }

        /// <summary>
        /// Returning itself lets a PemObject be passed straight to PemWriter.WriteObject.
        /// </summary>
        public PemObject Generate()
        {
            return this;
        }
    }
}
