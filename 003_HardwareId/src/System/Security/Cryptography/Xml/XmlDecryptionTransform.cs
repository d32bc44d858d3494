/*
 * Implements an XML transform that takes an XmlDocument, finds the first dsig Signature/Object
 * element, removes the first dsig:SignatureMethod, decrypts the xenc:EncryptedData elements it
 * finds, and loads the first Signature's markup into a new output document. LoadInput does all the
 * work and must run before GetOutput, which returns null until then. LoadInput also requires a
 * non-null Context. The namespace manager that LoadInput builds is shared with
 * DecryptEncryptedData for its xenc: queries. The removals and decryptions change the input
 * document itself, not a copy.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace System.Security.Cryptography.Xml
{
    internal sealed class XmlDecryptionTransform : Transform
    {
        /// <summary>
        /// Registered in LoadInput and read by DecryptEncryptedData's xenc: queries, so LoadInput
        /// must set it before any decryption.
        /// </summary>
        private XmlNamespaceManager namespaceManager;
        /// <summary>
        /// A new document is created on each LoadInput call, with whitespace preserved.
        /// </summary>
        private XmlDocument outputDocument;
        /// <summary>
        /// Must be non-null whenever EncryptedData is found, or LoadInput throws before decrypting
        /// anything.
        /// </summary>
        private XmlDecryptor decryptor;

        /// <summary>
        /// Input and output advertise only XmlDocument, though GetOutput(Type) also accepts
        /// subclasses.
        /// </summary>
        private Type[] inputTypes = new Type[] { typeof(XmlDocument) };
        private Type[] outputTypes = new Type[] { typeof(XmlDocument) };

        public XmlDecryptionTransform()
        {
            Algorithm = "";
        }

        public override Type[] InputTypes
        {
            get { return this.inputTypes; }
        }

        public override Type[] OutputTypes
        {
            get { return this.outputTypes; }
        }

        /// <summary>
        /// For each node, loads it as EncryptedData together with its EncryptionMethod and
        /// CipherData children. It then decrypts the CipherValue bytes through the decryptor and
        /// writes the decrypted text as the InnerXml of the node's parent.
        /// </summary>
        private void DecryptEncryptedData(XmlNodeList nodes, XmlDecryptor engine)
        {
            MemoryStream encryptedStream = null;
            Stream stream = null;
            XmlElement element = null;
            XmlElement innerElement = null;
            XmlElement encryptionMethod = null;
            EncryptedData fragment = null;
            EncryptionMethod encryptionKey = null;
            CipherData encryptedData = null;

            // Count is read once, so the loop visits only the nodes selected on entry.
            for (int i = 0, count = nodes.Count; i < count; ++i)
            {
                element = nodes[i] as XmlElement;
                // innerElement holds the EncryptionMethod child and encryptionMethod holds the
                // CipherData child.
                innerElement = nodes[i].SelectSingleNode(
                        "xenc:EncryptionMethod",
                        namespaceManager) as XmlElement;
                encryptionMethod = nodes[i].SelectSingleNode(
                        "xenc:CipherData",
                        namespaceManager) as XmlElement;

                // If the node is not an element or lacks either child, it is skipped silently and
                // stays encrypted.
                if (element != null && innerElement != null && encryptionMethod != null)
                {
                    fragment = new EncryptedData();
                    encryptionKey = new EncryptionMethod();
                    encryptedData = new CipherData();

                    // An exception from any of these loads leaves earlier nodes already decrypted.
                    fragment.LoadXml(element);
                    encryptionKey.LoadXml(innerElement);
                    encryptedData.LoadXml(encryptionMethod);

                    encryptedStream = null;
                    stream = null;
                    StreamReader reader = null;
                    try
                    {
                        encryptedStream = new MemoryStream(encryptedData.CipherValue);
                        stream = decryptor.Decrypt(fragment, encryptionKey, encryptedStream);
                        // A null or zero-length result counts as failure, so an empty decryption
                        // throws instead of clearing the parent.
                        if (stream == null || stream.Length == 0L)
                        {
                            throw new CryptographicException(SR.GetString("Unable to decrypt XML document."));
                        }

                        reader = new StreamReader(stream);

                        // StreamReader detects a byte order mark and otherwise reads UTF-8.
                        // Assigning InnerXml parses the text as an XML fragment, so invalid markup
                        // throws XmlException.
                        string content = reader.ReadToEnd();
                        // Replacing the parent's InnerXml removes the EncryptedData node and all
                        // its siblings, and puts the parsed content in their place.
                        nodes[i].ParentNode.InnerXml = content;
                    }
                    finally
                    {
                        // The streams are closed in finally, so they are released even when
                        // decryption or parsing throws.
                        if (encryptedStream != null) encryptedStream.Close();
                        if (stream != null) stream.Close();
                        if (reader != null) reader.Close();
                    }
                    fragment = null;
                    encryptionKey = null;
                    encryptedData = null;
                }
                element = null;
                innerElement = null;
                encryptionMethod = null;
            }
        }

        /// <summary>
        /// Returns null because this transform writes no parameters, which matches the empty
        /// LoadInnerXml.
        /// </summary>
        protected override XmlNodeList GetInnerXml()
        {
            return null;
        }

        public override object GetOutput()
        {
            return outputDocument;
        }

        /// <summary>
        /// A subclass such as RestrictedXmlDocument passes this check, but the result is still the
        /// plain XmlDocument built in LoadInput.
        /// </summary>
        public override object GetOutput(Type type)
        {
            if (type != typeof(XmlDocument) &&
                !type.IsSubclassOf(typeof(XmlDocument)))
            {
                throw new ArgumentException(SR.GetString("Type is not valid."), "type");
            }
            return GetOutput();
        }

        public override void LoadInnerXml(XmlNodeList nodeList)
        {
        }

        /// <summary>
        /// Casts obj to XmlDocument, so any other input type throws InvalidCastException.
        /// </summary>
        public override void LoadInput(object obj)
        {
            // Context is only checked for presence; its contents are not read here.
            if (Context == null)
            {
                throw new CryptographicException(SR.GetString("Unable to decrypt XML document. No DecryptionParameter."));
            }

            outputDocument = new XmlDocument();

            outputDocument.PreserveWhitespace = true;

            namespaceManager = new XmlNamespaceManager(
                    outputDocument.NameTable);
            namespaceManager.AddNamespace(EncryptedXml.XmlSecEncNs,
                EncryptedXml.XmlEncNamespaceUrl);
            namespaceManager.AddNamespace(SignedXml.XmlDecryptionTransformNamespaceUrl,
                SignedXml.XmlDecryptionTransformNamespaceUrl);
            namespaceManager.AddNamespace("dsig",
                SignedXml.XmlDsigNamespaceUrl);

            // With several signatures, only the first Object in document order is used.
            XmlElement element = ((XmlDocument)obj).SelectSingleNode(
                "//dsig:Signature/dsig:Object", namespaceManager) as XmlElement;

            if (element == null)
            {
                throw new CryptographicException(
                    SR.GetString("Unable to decrypt XML document. No Signature elements."));
            }

            // The leading // searches the whole owner document, not only below element, so this
            // removes the first SignatureMethod of any Signature in the input.
            XmlElement signatureMethod = element.SelectSingleNode(
                "//dsig:Signature/dsig:SignatureMethod", namespaceManager) as XmlElement;
            if (signatureMethod != null)
            {
                signatureMethod.ParentNode.RemoveChild(signatureMethod);
            }

            // This is the first Signature in document order, which may not be the one that
            // contains element.
            XmlElement signataure = element.SelectSingleNode(
                    "//dsig:Signature", namespaceManager) as XmlElement;
            if (signataure == null)
            {
                throw new CryptographicException(SR.GetString("Unable to decrypt XML document. Not Exist Signature Value."));
            }

            XmlNodeList list = signataure.SelectNodes(
                "//dsig:CanonicalizationMethod | //dsig:Reference | //dsig:SignatureMethod", namespaceManager);

            int count = list.Count;
            for (int i = 0; i < count; ++i)
            {
                if (list[i] != element)
                {
                    if (list[i].LocalName == "Object" && list[i].NamespaceURI == SignedXml.XmlDsigNamespaceUrl)
                    {
                        list[i].ParentNode.RemoveChild(list[i]);
                    }
                }
            }

            // Also searches the whole document, so EncryptedData outside the chosen Signature is
            // decrypted too.
            XmlNodeList candidateList = signataure.SelectNodes(
                "//xenc:EncryptedData", namespaceManager);

            // When there is no EncryptedData, no decryptor is needed.
            if (candidateList.Count > 0)
            {
                if (decryptor == null)
                {
                    throw new CryptographicException(SR.GetString("Unable to decrypt XML document. No decrpytion engine available."));
                }

                DecryptEncryptedData(candidateList, decryptor);
            }

            // Serializes the Signature after all changes, so a SignatureMethod removed above is
            // missing from the output.
            outputDocument.InnerXml = signataure.OuterXml;
        }
    }
}
