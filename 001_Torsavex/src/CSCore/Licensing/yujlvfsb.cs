/*
 * Turns a signed license XML document, held in the inherited gjqkcvpm field, into a new
 * XmlDocument with its signature removed and its protected parts decrypted. qwylpfgn does all the
 * work. It builds a namespace manager, finds the license and signed-license elements, and strips
 * the signature and matching elements. It then passes any protected nodes to DecryptNodes, which
 * replaces each parent's content with decrypted XML. The source document is changed in place, and
 * the result is copied into the document field that qwylpfgp returns, so qwylpfgn must run first
 * or qwylpfgp yields null.
 */
namespace CSCore.Licensing
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml;

    /// <summary>
    /// Reader for signed license XML documents that decrypts their protected parts.
    /// </summary>
    internal sealed class yujlvfsb : yujlvfrt
    {
        #region Fields

        /// <summary>
        /// Rebuilt on each qwylpfgn call and also used by DecryptNodes, so DecryptNodes only works
        /// after qwylpfgn has set it.
        /// </summary>
        private XmlNamespaceManager namespaceManager;
        /// <summary>
        /// Null until qwylpfgn first runs; a failure after qwylpfgn creates the new document leaves
        /// an empty document here.
        /// </summary>
        private XmlDocument document;
        private yujlvfsc decryptor;
        private Type[] inputTypes = new Type[] { typeof(XmlDocument) };
        private Type[] outputTypes = new Type[] { typeof(XmlDocument) };

        #endregion Fields

        #region Constructors

        public yujlvfsb()
        {
            this.gjqkcvpk = yujlvgfv.wlwbpyjg("", 63654);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Both type lists contain only XmlDocument, the same rule qwylpfgp(Type) applies to
        /// requested output types.
        /// </summary>
        public override Type[] vmxjdquu
        {
            get
            {
                return this.inputTypes;
            }
        }

        public override Type[] vmxjdquv
        {
            get
            {
                return this.outputTypes;
            }
        }

        #endregion Properties

        #region Methods

        private void DecryptNodes(XmlNodeList nodes, yujlvfsc nodeDecryptor)
        {
            for (int i = 0, icNodeList = nodes.Count; i < icNodeList; i++)
            {
                // The serial, codeBase and grade elements must all be present; a node missing any
                // of them is skipped silently rather than rejected.
                var serial = nodes[i].SelectSingleNode(yujlvgfv.wlwbpyjg("", 57860), this.namespaceManager) as XmlElement;

                if (serial != null)
                {
                    var codeBase = nodes[i].SelectSingleNode(yujlvgfv.wlwbpyjg("", 62540), this.namespaceManager) as XmlElement;
                    var grade = nodes[i].SelectSingleNode(yujlvgfv.wlwbpyjg("", 61785), this.namespaceManager) as XmlElement;

                    if ((codeBase != null) && (grade != null))
                    {
                        var key = new yujlvfqw();

                        key.jkfrvyng(serial);

                        var transform = new yujlvfrc();

                        transform.hxhjyotj(codeBase);

                        var data = new yujlvfqm();

                        data.wcpecfps(grade);

                        MemoryStream ms = null;
                        Stream plaintext = null;

                        try
                        {
                            // The ciphertext bytes come from data.ogwvptod, which wcpecfps filled
                            // from the grade element.
                            ms = new MemoryStream(data.ogwvptod);
                            plaintext = nodeDecryptor.ksvyntwd(key, transform, ms);

                            // A null or zero-length plaintext counts as failure, so an empty
                            // payload throws instead of clearing the parent's content.
                            if ((plaintext == null) || (plaintext.Length <= 0))
                            {
                                throw new CryptographicException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 58558)));
                            }

                            using (var sr = new StreamReader(plaintext))
                            {
                                string data1 = sr.ReadToEnd();

                                // Setting InnerXml parses the plaintext as markup and replaces
                                // every child of the parent, not only the protected node; text
                                // that is not well-formed XML raises XmlException.
                                nodes[i].ParentNode.InnerXml = data1;
                            }
                        }
                        finally
                        {
                            // Both streams are closed even when decryption or parsing throws;
                            // plaintext may already be disposed by the reader, and closing a
                            // stream twice has no further effect.
                            if (ms != null)
                            {
                                ms.Close();
                            }

                            if (plaintext != null)
                            {
                                plaintext.Close();
                            }
                        }
                    }
                }
            }
        }

        protected override XmlNodeList qwylpfgm()
        {
            return null;
        }

        public override object qwylpfgp()
        {
            return this.document;
        }

        public override object qwylpfgp(Type type)
        {
            // For example, typeof(yujlvfsd) passes because it derives from XmlDocument, while null
            // or typeof(XmlNode) throws ArgumentException.
            if ((type == null) || ((type != typeof(XmlDocument)) && !type.IsSubclassOf(typeof(XmlDocument))))
            {
                throw new ArgumentException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 59679)), yujlvgfv.wlwbpyjg("", 60627));
            }

            return this.qwylpfgp();
        }

        public override void qwylpfgl(XmlNodeList nodeList)
        {
        }

        public override void qwylpfgn(object input)
        {
            // The source document comes from the base class's gjqkcvpm field, so it must be set
            // before this call.
            if (this.gjqkcvpm == null)
            {
                throw new CryptographicException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 62898)));
            }

            this.document = new XmlDocument();

            //
            // The xml in the document needs namespace support because
            // the xml should be specified in addition to any namespaces.
            //

            this.namespaceManager = new XmlNamespaceManager(this.document.NameTable);

            this.namespaceManager.AddNamespace(yujlvgfv.wlwbpyjg("", 57857), yujlvgfv.wlwbpyjg("", 61511));
            this.namespaceManager.AddNamespace(yujlvgfv.wlwbpyjg("", 63733), yujlvgfv.wlwbpyjg("", 62322));
            this.namespaceManager.AddNamespace(yujlvgfv.wlwbpyjg("", 60498), yujlvgfv.wlwbpyjg("", 59317));

            // Set before InnerXml is assigned at the end, so whitespace in the signed license
            // survives the copy.
            this.document.PreserveWhitespace = true;

            // Queries run against the source document, but prefixes resolve through this manager,
            // so the source's own prefix choices do not matter.
            var license = this.gjqkcvpm.SelectSingleNode(yujlvgfv.wlwbpyjg("", 60115), this.namespaceManager) as XmlElement;

            if (license == null)
            {
                throw new CryptographicException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 59090)));
            }

            var signature = license.SelectSingleNode(yujlvgfv.wlwbpyjg("", 57546), this.namespaceManager) as XmlElement;

            //
            // Remove the signature node
            //

            if (signature != null)
            {
                // The removal mutates the source document itself, so the signature is also gone
                // for any later reader of gjqkcvpm.
                signature.ParentNode.RemoveChild(signature);
            }

            var signedLicense = license.SelectSingleNode(yujlvgfv.wlwbpyjg("", 63065), this.namespaceManager) as XmlElement;

            if (signedLicense == null)
            {
                throw new CryptographicException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 61760)));
            }

            var allnodes = signedLicense.SelectNodes(yujlvgfv.wlwbpyjg("", 57807), this.namespaceManager);

            for (int i = 0, icAllnodes = allnodes.Count; i < icAllnodes; i++)
            {
                // The license element is never removed. A selected node is dropped only when both
                // its local name and its namespace URI match, and that URI is the one registered
                // for the first prefix.
                if (allnodes[i] != license)
                {
                    if (allnodes[i].LocalName == yujlvgfv.wlwbpyjg("", 59767))
                    {
                        if (allnodes[i].NamespaceURI == yujlvgfv.wlwbpyjg("", 61511))
                        {
                            allnodes[i].ParentNode.RemoveChild(allnodes[i]);
                        }
                    }
                }
            }

            var protectednodes =
                signedLicense.SelectNodes(yujlvgfv.wlwbpyjg("", 59438), this.namespaceManager);

            // The decryptor is needed only when protected nodes exist; a license without any
            // passes without one.
            if (protectednodes.Count > 0)
            {
                if (this.decryptor == null)
                {
                    throw new CryptographicException(yujlvfpq.ycfkwghj(yujlvgfv.wlwbpyjg("", 61474)));
                }

                // Decryption rewrites the source document in place, so the OuterXml copied
                // afterwards already holds plaintext.
                this.DecryptNodes(protectednodes, this.decryptor);
            }

            //
            // Now we have the decrypted XML Document
            //

            this.document.InnerXml = signedLicense.OuterXml;
        }

        #endregion Methods
    }
}
