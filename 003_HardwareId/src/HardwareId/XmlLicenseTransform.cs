/*
 * Builds a license XmlDocument out of the signed document held in the transform's Context, for use
 * as an XML transform. LoadInput finds a signature element in Context and drops an optional child
 * from it. It then finds the license element, removes nested elements with a given local name and
 * namespace, and decrypts encrypted grant nodes in place through DecryptEncryptedGrants. Finally
 * it copies the license element's XML into a fresh document that GetOutput returns, so LoadInput
 * must run before either GetOutput overload or they return null. SpecifiedAttributeXmlDocument is
 * a document type whose default attributes are created as ordinary attributes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace HardwareId
{
    #region Class XmlLicenseTransform

    /// <summary>
    /// The fields are only filled by LoadInput. namespaceManager is rebuilt on every call, and
    /// license is replaced on every call.
    /// </summary>
    internal sealed class XmlLicenseTransform: XmlTransform
    {
        #region Declarations

        private System.Xml.XmlNamespaceManager namespaceManager;
        private System.Xml.XmlDocument license;
        /// <summary>
        /// Needed only when the license holds encrypted nodes. Otherwise LoadInput throws at that
        /// point.
        /// </summary>
        private LicenseDecryptor decryptor;

        private System.Type[] inputTypes = new System.Type[] { typeof(System.Xml.XmlDocument) };
        private System.Type[] outputTypes = new System.Type[] { typeof(System.Xml.XmlDocument) };

        #endregion

        #region Construction

        public XmlLicenseTransform()
        {
            // The algorithm identifier comes from the same encoded entry that LoadInput later
            // compares against element local names.
            this.Algorithm = (EncodedStrings.Decode("", 58084));
        }

        #endregion

        #region Code

        public override System.Type[] InputTypes
        {
            get
            {
                return this.inputTypes;
            }
        }

        public override System.Type[] OutputTypes
        {
            get
            {
                return this.outputTypes;
            }
        }

        /// <summary>
        /// Each encrypted node needs an encryption method, key info and cipher data child element;
        /// a node missing any of them is skipped silently. Decryption uses this.decryptor, and the
        /// text it yields replaces the whole content of the node's parent.
        /// </summary>
        private void DecryptEncryptedGrants(System.Xml.XmlNodeList encryptedNodes, LicenseDecryptor grantDecryptor)
        {
            MemoryStream cipherStream;
            Stream decryptedStream;

            System.Xml.XmlElement encryptionMethodElement = null;
            System.Xml.XmlElement keyInfoElement = null;
            System.Xml.XmlElement cipherDataElement = null;

            LicenseEncryptionMethod encryptionMethod = null;
            LicenseKeyInfo keyInfo = null;
            LicenseCipherData cipherData = null;

            // The count is read once before the loop, so it does not change as parents are
            // rewritten.
            for (int index = 0, count = encryptedNodes.Count; index < count; index++) {

                encryptionMethodElement = encryptedNodes[index].SelectSingleNode(EncodedStrings.Decode("", 58527), this.namespaceManager) as System.Xml.XmlElement;

                if (encryptionMethodElement == null) {
                    continue;
                }

                keyInfoElement = encryptedNodes[index].SelectSingleNode(EncodedStrings.Decode("", 59371), this.namespaceManager) as System.Xml.XmlElement;
                cipherDataElement = encryptedNodes[index].SelectSingleNode(EncodedStrings.Decode("", 61732), this.namespaceManager) as System.Xml.XmlElement;

                if (keyInfoElement == null || cipherDataElement == null) {
                    continue;
                }

                encryptionMethod = new LicenseEncryptionMethod();

                encryptionMethod.LoadXml(encryptionMethodElement);

                keyInfo = new LicenseKeyInfo();
                keyInfo.LoadXml(keyInfoElement);

                cipherData = new LicenseCipherData();
                cipherData.LoadXml(cipherDataElement);

                cipherStream = null;
                decryptedStream = null;

                StreamReader reader = null;

                try
                {
                    // Wraps the raw cipher bytes so the decryptor can read them as a stream.
                    cipherStream = new MemoryStream(cipherData.CipherValue);

                    decryptedStream = this.decryptor.Decrypt(encryptionMethod, keyInfo, cipherStream);

                    // A null or empty result is treated as a failed decryption, and nothing in the
                    // document is changed. Reading Length requires a stream that reports its size.
                    if (decryptedStream == null || decryptedStream.Length == 0)
                    {
                        throw new System.Security.Cryptography.CryptographicException(ResourceText.GetString(EncodedStrings.Decode("", 60772)));
                    }

                    reader = new StreamReader(decryptedStream);
                    var decryptedXml = reader.ReadToEnd();

                    // Setting InnerXml replaces every child of the parent, the encrypted node
                    // included, with the parsed text. If the text is not well-formed XML, an
                    // XmlException ends the whole load.
                    encryptedNodes[index].ParentNode.InnerXml = decryptedXml;
                }
                finally
                {
                    if (cipherStream != null)
                    {
                        cipherStream.Close();
                    }
                    if (decryptedStream != null)
                    {
                        decryptedStream.Close();
                    }
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }

                encryptionMethod = null;
                keyInfo = null;
                cipherData = null;
            }
        }

        /// <summary>
        /// There is no inner XML to write out, so the transform has no parameters.
        /// </summary>
        protected override System.Xml.XmlNodeList GetInnerXml()
        {
            return null;
        }

        public override object GetOutput()
        {
            return this.license;
        }

        /// <summary>
        /// Only XmlDocument or a subclass of it is accepted. A null type fails at the IsSubclassOf
        /// call.
        /// </summary>
        public override object GetOutput(System.Type type)
        {
            if (type != typeof(System.Xml.XmlDocument) && !type.IsSubclassOf(typeof(System.Xml.XmlDocument)))
            {
                throw new ArgumentException(ResourceText.GetString(EncodedStrings.Decode("", 61118)), EncodedStrings.Decode("", 60539));
            }

            return this.GetOutput();
        }

        /// <summary>
        /// Inner XML is ignored because the transform keeps no settings.
        /// </summary>
        public override void LoadInnerXml(System.Xml.XmlNodeList nodeList)
        {
        }

        /// <summary>
        /// Works on the Context document itself, so the removals and decryption change that
        /// document. license then gets a copy of the result.
        /// </summary>
        public override void LoadInput(object obj)
        {
            if (this.Context == null)
            {
                throw new System.Security.Cryptography.CryptographicException(ResourceText.GetString(EncodedStrings.Decode("", 62754)));
            }

            this.license = new System.Xml.XmlDocument();

            // Three prefixes are registered so that the XPath queries below can refer to
            // namespaced elements.
            this.namespaceManager = new System.Xml.XmlNamespaceManager(this.license.NameTable);
            this.namespaceManager.AddNamespace(EncodedStrings.Decode("", 58973), EncodedStrings.Decode("", 58837));
            this.namespaceManager.AddNamespace(EncodedStrings.Decode("", 60373), EncodedStrings.Decode("", 58307));
            this.namespaceManager.AddNamespace(EncodedStrings.Decode("", 63442), EncodedStrings.Decode("", 58191));

            // Set before the InnerXml assignment at the end, so whitespace in the copied license
            // is kept.
            this.license.PreserveWhitespace = true;

            System.Xml.XmlElement signatureElement = this.Context.SelectSingleNode(EncodedStrings.Decode("", 59329), this.namespaceManager) as System.Xml.XmlElement;

            if (signatureElement == null)
            {
                throw new System.Security.Cryptography.CryptographicException(ResourceText.GetString(EncodedStrings.Decode("", 61436)));
            }

            System.Xml.XmlElement removableElement = signatureElement.SelectSingleNode(EncodedStrings.Decode("", 57917), this.namespaceManager) as System.Xml.XmlElement;

            // The removal only happens when the element is present; if it is absent, loading goes
            // on.
            if (removableElement != null)
            {
                removableElement.ParentNode.RemoveChild(removableElement);
            }

            System.Xml.XmlElement licenseElement = signatureElement.SelectSingleNode(EncodedStrings.Decode("", 62492), this.namespaceManager) as System.Xml.XmlElement;

            if (licenseElement == null)
            {
                throw new System.Security.Cryptography.CryptographicException(ResourceText.GetString(EncodedStrings.Decode("", 62930)));
            }

            System.Xml.XmlNodeList signatureNodes = licenseElement.SelectNodes(EncodedStrings.Decode("", 63290), this.namespaceManager);

            // The count is read before any removal. The outer signature element is never removed,
            // even when it matches the query.
            for (int index = 0, count = signatureNodes.Count; index < count; index++)
            {
                if (signatureNodes[index] != signatureElement)
                {
                    if (signatureNodes[index].LocalName == EncodedStrings.Decode("", 58084))
                    {
                        if (signatureNodes[index].NamespaceURI == EncodedStrings.Decode("", 58837))
                        {
                            signatureNodes[index].ParentNode.RemoveChild(signatureNodes[index]);
                        }
                    }
                }
            }

            XmlNodeList encryptedNodes = licenseElement.SelectNodes(EncodedStrings.Decode("", 58560), this.namespaceManager);

            // Decryption is attempted only when at least one encrypted node exists, and only then
            // is a decryptor required.
            if (encryptedNodes.Count > 0)
            {
                if (this.decryptor == null)
                {
                    throw new System.Security.Cryptography.CryptographicException(ResourceText.GetString(EncodedStrings.Decode("", 62537)));
                }

                this.DecryptEncryptedGrants(encryptedNodes, this.decryptor);
            }

            // The output holds only the license element and what it contains, after the removals
            // and decryption above.
            this.license.InnerXml = licenseElement.OuterXml;
        }

        #endregion
    }

    #endregion

    #region Class SpecifiedAttributeXmlDocument

    /// <summary>
    /// Used where default attributes must look as though they were written in the source.
    /// </summary>
    internal sealed class SpecifiedAttributeXmlDocument: XmlDocument
    {
        /// <summary>
        /// Replaces the default-attribute node with a normal attribute made by CreateAttribute,
        /// with the same prefix, name and namespace.
        /// </summary>
        protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceUri)
        {
            return this.CreateAttribute(prefix, localName, namespaceUri);
        }
    }

    #endregion
}
