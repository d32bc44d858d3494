/*
 * Unwraps a license XML document by decrypting its encrypted content into a new document. The
 * caller passes an XmlDocument to yqfjoewz, which requires gktasfwe to be set. It finds the
 * encrypted-data element and a root element under it, and removes some child elements from the
 * input document itself. It decrypts each matching node through DecryptEncryptedDataList, then
 * rebuilds the field document from the root element's markup. yqfjoexb returns that document, so
 * it yields null until yqfjoewz has run.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

namespace Torsavex.Licensing {
    /// <summary>
    /// Represents a class that can be used to decrypt an XML document.
    /// </summary>
    internal sealed class XmlDecryptionTransform : kqvrbsut {
        /// <summary>
        /// Replaced on every yqfjoewz call and bound to that call's new document, so
        /// DecryptEncryptedDataList can only resolve its prefixes after yqfjoewz has set it up.
        /// </summary>
        private XmlNamespaceManager namespaceManager;
        private XmlDocument document = null;
        /// <summary>
        /// Stays null unless set elsewhere; yqfjoewz throws when nodes need decrypting and this is
        /// still null.
        /// </summary>
        private kqvrbsvc decryptor = null;

        /// <summary>
        /// Initializes a new instance XmlDecryptionTransform.
        /// </summary>
        public XmlDecryptionTransform() {
            gktasfwc = kqvrbtji.mlcgwrkg("بسم الله الرحمن الرحيم", 58982);
        }

        /// <summary>
        /// The getter hands out this array itself, so every caller shares one instance; the output
        /// types below work the same way.
        /// </summary>
        Type[] inputTypes = new Type[] { typeof(XmlDocument) };
        public override Type[] xgwqlupo {
            get { return inputTypes; }
        }

        Type[] outputTypes = new Type[] { typeof(XmlDocument) };
        public override Type[] xgwqlupp {
            get { return outputTypes; }
        }

        /// <summary>
        /// Decrypts each node only when all three child elements are found; a node missing any of
        /// them is skipped without error.
        /// </summary>
        private void DecryptEncryptedDataList(XmlNodeList encryptedDataNodes, kqvrbsvc dataDecryptor) {
            XmlElement encData = null, encMethod = null, keyInfo = null;
            kqvrbsuc inputEncData = null;
            kqvrbstm encMethodData = null;
            for (int i = 0, j = encryptedDataNodes.Count; i < j; i++) {
                encData = encryptedDataNodes[i].SelectSingleNode(kqvrbtji.mlcgwrkg("خلق الإنسان. اقرأ وربك الأكرم. الذي علم بالقلم", 59258), namespaceManager) as XmlElement;
                encMethod = encryptedDataNodes[i].SelectSingleNode(kqvrbtji.mlcgwrkg("تبارك الذي بيده الملك", 59077), namespaceManager) as XmlElement;
                keyInfo = encryptedDataNodes[i].SelectSingleNode(kqvrbtji.mlcgwrkg("والسماء والطارق", 61592), namespaceManager) as XmlElement;
                if (encData != null && encMethod != null && keyInfo != null) {
                    kqvrbstw encryptedData = new kqvrbstw();
                    encryptedData.lfxwkdnw(encData);
                    inputEncData = new kqvrbsuc();
                    inputEncData.hxqbnlgx(keyInfo);
                    encMethodData = new kqvrbstm();
                    encMethodData.xkccrsiv(encMethod);
                    MemoryStream inputStream = null;
                    Stream plainTextData = null;
                    StreamReader sr = null;
                    try {
                        // The bytes from diapmobx go to xqjbmati as a stream, along with the
                        // parsed data and key info.
                        inputStream = new MemoryStream(encMethodData.diapmobx);
                        plainTextData = decryptor.xqjbmati(encryptedData, inputEncData, inputStream);
                        // A null or zero-length result counts as failed decryption.
                        if ((plainTextData == null) || (plainTextData.Length == 0)) {
                            throw new CryptographicException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("خسر المبطلون", 60475)));
                        }
                        sr = new StreamReader(plainTextData);
                        string plainText = sr.ReadToEnd();
                        // Replaces all content of the encrypted node's parent, not just the node,
                        // so the plaintext must be a well-formed XML fragment or the assignment
                        // throws.
                        encryptedDataNodes[i].ParentNode.InnerXml = plainText;
                    }
                    finally {
                        if (inputStream != null) {
                            inputStream.Close();
                        }
                        if (plainTextData != null) {
                            plainTextData.Close();
                        }
                        if (sr != null) {
                            sr.Close();
                        }
                    }
                    encryptedData = null;
                    inputEncData = null;
                    encMethodData = null;
                }
                encData = null;
                encMethod = null;
                keyInfo = null;
            }
        }

        protected override XmlNodeList yqfjoewy() {
            return null;
        }

        public override object yqfjoexb() {
            return document;
        }

        /// <summary>
        /// Accepts XmlDocument or any subclass, such as WhiteSpacePreservingXmlDocument, and
        /// returns the same document as the parameterless overload.
        /// </summary>
        public override object yqfjoexb(Type type) {
            if (type != typeof(XmlDocument) && !type.IsSubclassOf(typeof(XmlDocument)))
                throw new ArgumentException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("جعلناك شعوبا وقبائل", 62300)), kqvrbtji.mlcgwrkg("", 62758));
            return yqfjoexb();
        }

        public override void yqfjoewx(XmlNodeList nodeList) { }

        public override void yqfjoewz(object input) {
            XmlElement encryptedDataElement = null;
            // Precondition: gktasfwe must be set before any input is processed.
            if (gktasfwe == null)
                throw new CryptographicException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("إذا زلزلت الأرض زلزالها", 59123)));
            // A fresh document that keeps whitespace, so the rebuilt content keeps its original
            // spacing.
            document = new XmlDocument();
            document.PreserveWhitespace = true;
            namespaceManager = new XmlNamespaceManager(document.NameTable);
            namespaceManager.AddNamespace(kqvrbtji.mlcgwrkg("افعيل", 61245), kqvrbtji.mlcgwrkg("الكافرين، المشركين، الأعراب", 63083));
            namespaceManager.AddNamespace(kqvrbtji.mlcgwrkg("الرحمن علم القرآن", 58193), kqvrbtji.mlcgwrkg("قل يا أيها الكافرون", 60538));
            namespaceManager.AddNamespace(kqvrbtji.mlcgwrkg("", 61344), kqvrbtji.mlcgwrkg("الرحمن علم القرآن", 62731));
            // A non-XmlDocument input fails at this cast, before any lookup runs.
            encryptedDataElement = ((XmlDocument)input).SelectSingleNode(kqvrbtji.mlcgwrkg("ق والقرآن المجيد", 57890), namespaceManager) as XmlElement;
            if (encryptedDataElement == null) {
                throw new CryptographicException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("بئس القرين", 60127)));
            }
            // This removal changes the caller's input document, not a copy.
            XmlNode dummyNode = encryptedDataElement.SelectSingleNode(kqvrbtji.mlcgwrkg("تبت يدا أبي لهب", 61572), namespaceManager) as XmlElement;
            if (dummyNode != null)
                dummyNode.ParentNode.RemoveChild(dummyNode);
            XmlElement rootElement = encryptedDataElement.SelectSingleNode(kqvrbtji.mlcgwrkg("لا يسمع فيها لغو", 60830), namespaceManager) as XmlElement;
            if (rootElement == null) {
                throw new CryptographicException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("لم يلد ولم يولد", 59071)));
            }
            XmlNodeList encryptedDataList = rootElement.SelectNodes(kqvrbtji.mlcgwrkg("المؤمن المهيمن", 58806), namespaceManager);
            for (int i = 0, j = encryptedDataList.Count; i < j; i++) {
                // The encrypted-data element found above is never removed; other matches are
                // removed only when both their local name and namespace URI match.
                if (encryptedDataList[i] != encryptedDataElement) {
                    if (encryptedDataList[i].LocalName == kqvrbtji.mlcgwrkg("ابحث في ذكر القوم", 62375) && encryptedDataList[i].NamespaceURI == kqvrbtji.mlcgwrkg("الرحمن علم القرآن", 62731)) {
                        encryptedDataList[i].ParentNode.RemoveChild(encryptedDataList[i]);
                    }
                }
            }
            XmlNodeList dataList = rootElement.SelectNodes(kqvrbtji.mlcgwrkg("نادي ثم اقرأ", 61182), namespaceManager);
            // With no matching nodes, no decryptor is needed and the root passes through
            // unchanged.
            if (dataList.Count > 0) {
                if (decryptor == null)
                    throw new CryptographicException(kqvrbssq.vqcnlwgy(kqvrbtji.mlcgwrkg("وجوه يومئذ خاشعة", 62040)));
                DecryptEncryptedDataList(dataList, decryptor);
            }
            // The result is parsed from markup, so the returned document shares no nodes with the
            // input.
            document.InnerXml = rootElement.OuterXml;
        }
    }
}
