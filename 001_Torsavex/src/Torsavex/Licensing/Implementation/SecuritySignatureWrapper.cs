using System;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics.CodeAnalysis;

using Strings = Torsavex.Licensing.NativeMethods;

namespace Torsavex.Licensing.Implementation
{
    /// <summary>
    /// This class is a signature wrapper. 
    /// Three objects are supported by this wrapper; a stream, an XmlNodeList and an XmlDocument object. 
    /// </summary>
    internal sealed class SecuritySignatureWrapper : SignatureWrapper
    {
        /// <summary>
        /// The order and contents of this array are what SupportedTypes reports to callers.
        /// </summary>
        private Type[] _supportedTypes=new Type[3]{
		                						typeof(System.IO.Stream), 
					                            typeof(System.Xml.XmlNodeList),
						                        typeof(System.Xml.XmlDocument)
		                                        };
        /// <summary>
        /// Stream is absent here because a stream is first loaded into an XmlDocument.
        /// </summary>
        private Type[] _supportedCoreTypes = new Type[2]{
                                                        typeof(System.Xml.XmlNodeList),
                                                        typeof(System.Xml.XmlDocument)
                                                        };

        private bool _preseveWhiteSpace;
        private XmlNamespaceManager _namespaceMag;
        private XmlDocument _doc;
        private XmlNodeList _nodeList;

        private int _tsanUsageOptions;
        internal int TsanUsageOptions
        {
            // The value is write-only from outside this class.
            set { _tsanUsageOptions = value; }
        }

        public SecuritySignatureWrapper()
        {
            _preseveWhiteSpace = false;
            _namespaceMag = null;
            _doc = null;
            this._tsanUsageOptions = 0;
            Identifier = Strings.DefaultIdentifier;
        }
        public SecuritySignatureWrapper(bool preserve)
        {
            _preseveWhiteSpace = preserve;
            _namespaceMag = null;
            _doc = null;
            this._tsanUsageOptions = 0;
            // This constructor gives a separate identifier from the default one, so callers can
            // tell the two modes apart.
            Identifier = Strings.PreservingIdentifier;
        }

        /// <summary>
        /// Name: SupportedTypes
        /// Get a list of supported types to be signed.
        /// </summary>
        public override Type[] SupportedTypes
        {
            get
            {
                return _supportedTypes;
            }
        }
        public override Type[] SupportedCoreTypes
        {
            get
            {
                return _supportedCoreTypes;
            }
        }

        /// <summary>
        /// This overload is empty, so a statically typed node list passed here is not loaded.
        /// </summary>
        public override void Sign(XmlNodeList doc)
        {
        }

        protected override XmlNodeList GetReferenceAsXmlNodeList()
        {
            return null;
        }

        // =================================================================
		/// <summary>
		/// Name: Sign
		/// This function is exposed to the caller of this wrapper. 
		/// It checks to see what type of object is the document and
		/// distribute the "sign work" to one of the three doSign method.
		/// </summary>
		/// <param name="doc">An object being signed.</param>
		// ==================================================================

		public override void Sign (object doc)
		{
			// A null argument or an object of any type outside the supported list matches none of
			// these checks, so the call returns without loading anything and without throwing.
			if ( doc is System.IO.Stream )
			{
				DoSignStream((Stream)doc);
                return;
			} // Type: Stream
			
			if ( doc is System.Xml.XmlNodeList)
			{
				DoSignXmlNodeList((XmlNodeList)doc);
			} // Type: XmlNode
			else if ( doc is System.Xml.XmlDocument)
			{
				DoSignXmlDocument((XmlDocument)doc);
			} // Type: XmlDocument
		} // Method: Sign ()


		// ====================================================
		// Method: doSignStream
		// Sign a stream object. 
		// This function is called by Sign () when type is right.
		// ========================================================
		private void DoSignStream(Stream doc)
		{
			XmlDocument xmlDoc = new XmlDocument ();
			// Whitespace is always kept for stream input, whichever constructor built the wrapper,
			// so text nodes reach the document exactly as read.
			xmlDoc.PreserveWhitespace = true;
			
            XmlResolver xr = this.GetResolver();
            // The reader is built with the wrapper's resolver and reader options, so loading from
            // the stream follows the same external-resolution settings as the rest of the wrapper.
            XmlReader xreader = XmlHelper.CreateReader(doc, xr, ReaderOptions);

			xmlDoc.Load (xreader);

			this._doc = xmlDoc;

			if ( this._doc == null)
			{
				throw new System.Security.Cryptography.CryptographicException(
                    ResourceStrings.GetString(Strings.DocumentNotLoaded)
					);
			}

			// Use Type XmlNamespaceManager for sub functions
			this._namespaceMag = new XmlNamespaceManager (this._doc.NameTable);
			// Sub functions query signature elements through the "sig" prefix, so every load path
			// must register it against the same document's name table.
			this._namespaceMag.AddNamespace ("sig", "http://www.w3.org/2000/09/xmldsig#");

		} // Method: doSignStream()

		// ==========================================================================
		//  Mehtod: doSignXmlNodeList ()
		//  Sign a XmlNodeList object. This function is invoked by Sign() method.
		// ==========================================================================
		private void DoSignXmlNodeList (XmlNodeList doc)
		{
			if (doc == null)
			{
                throw new System.ArgumentNullException(Strings.NodeListParameterName);
			}

			// A node list carries no document of its own, so the document is taken from the owner
			// of its nodes; a list without one is rejected.
			this._doc = XmlHelper.GetOwnerDocument(doc);
			if ( this._doc == null ) {
				throw new System.Security.Cryptography.CryptographicException(
                    ResourceStrings.GetString(Strings.OwnerDocumentNotFound)
					);
			}

			// Use Type XmlNamespaceManager for sub functions
			this._namespaceMag = new XmlNamespaceManager (this._doc.NameTable);
			this._namespaceMag.AddNamespace ("sig", "http://www.w3.org/2000/09/xmldsig#");
			
			// The list is kept only after the document and namespace manager are set up, so a
			// failed lookup leaves the previous list in place.
			this._nodeList = doc;
		} // Method: doSignXmlNodeList()

		// =================================
		// Method: doSignXmlDocument ()
		// Sign the XmlDocument object.
		// =================================
		private void DoSignXmlDocument (XmlDocument doc)
		{
			if ( doc == null )
			{
                throw new System.ArgumentNullException(Strings.DocumentParameterName);
			}

			// The caller's document is used directly, not copied, so later changes by the wrapper
			// or the caller are shared.
			this._doc = doc;

			this._namespaceMag = new XmlNamespaceManager (this._doc.NameTable);
			this._namespaceMag.AddNamespace ("sig", "http://www.w3.org/2000/09/xmldsig#");

		} // Method: doSignXmlDocument()


	} // Class: SecuritySignatureWrapper
}
