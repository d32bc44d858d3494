/*
 * Produces the contents of one element of an XML document, with its encrypted parts decrypted.
 * yfaokirm finds a root element in base.hyxgpurr, removes an optional signature child, requires a
 * content element and strips matching nested elements from it. It then passes any encrypted nodes
 * to DecryptEncryptedNodes, which swaps them for plaintext XML from _decryptor. The result is
 * copied into _document, which both yfaokiro overloads return, so yfaokirm must run first.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;

using System.Xml.Resolvers;

internal sealed class xcjfowaf : xcjfovzx
{
    private Type[] _inputTypes = new [] { typeof(System.Xml.XmlDocument) };
    private Type[] _outputTypes = new [] { typeof(System.Xml.XmlDocument) };
    private XmlNamespaceManager _namespaceManager;
    private XmlDocument _document;
    /// <summary>
    /// Must be non-null whenever the content holds encrypted nodes, or yfaokirm throws.
    /// </summary>
    private xcjfowag _decryptor;

    public xcjfowaf()
    {
        this.hyxgpurp = xcjfowkc.mpsvpjxl("", 57590);
    }

    public override Type[] uyevpcyh => this._inputTypes;

    public override Type[] uyevpcyi => this._outputTypes;

    /// <summary>
    /// Each node needs three children, found by XPath through _namespaceManager, and a node missing
    /// any of them is skipped without error. The parsed parts and a MemoryStream over the cipher
    /// bytes go to decryptor.svccwtni, which returns the plaintext stream.
    /// </summary>
    private void DecryptEncryptedNodes(XmlNodeList encryptedNodes, xcjfowag decryptor)
    {
        for (var index = 0; index < encryptedNodes.Count; index++)
        {
            var methodElement = encryptedNodes[index].SelectSingleNode(xcjfowkc.mpsvpjxl("", 59870), this._namespaceManager) as XmlElement;
            var keyInfoElement = encryptedNodes[index].SelectSingleNode(xcjfowkc.mpsvpjxl("", 59938), this._namespaceManager) as XmlElement;
            var cipherElement = encryptedNodes[index].SelectSingleNode(xcjfowkc.mpsvpjxl("", 63307), this._namespaceManager) as XmlElement;
            if (methodElement == null || keyInfoElement == null || cipherElement == null)
            {
                continue;
            }

            var method = new xcjfovza();
            var keyInfo = new xcjfovzg();
            var cipher = new xcjfovyq();
            MemoryStream cipherStream = null;
            Stream decryptedStream = null;
            StreamReader reader = null;
            string decryptedXml;
            method.pmufwhyn(methodElement);
            keyInfo.vfoebofy(keyInfoElement);
            cipher.ontfjkim(cipherElement);
            try
            {
                cipherStream = new MemoryStream(cipher.lbkifjpy);
                decryptedStream = decryptor.svccwtni(method, keyInfo, cipherStream);
                // A null or empty result counts as failure, and reading Length also needs a stream
                // that supports seeking.
                if (decryptedStream == null || decryptedStream.Length == 0)
                {
                    throw new CryptographicException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 58386)));
                }

                reader = new StreamReader(decryptedStream);
                decryptedXml = reader.ReadToEnd();
                // Setting InnerXml on the parent replaces every child of that parent, not only the
                // encrypted node, and parses the text, so malformed plaintext throws an
                // XmlException.
                encryptedNodes[index].ParentNode.InnerXml = decryptedXml;
                method = null;
                keyInfo = null;
                cipher = null;
            }
            finally
            {
                // Runs on success and on failure, and the null-conditional calls cover a failure
                // before a stream was created.
                cipherStream?.Close();
                decryptedStream?.Close();
                reader?.Close();
            }
        }
    }

    protected override XmlNodeList yfaokirl()
    {
        return null;
    }

    public override object yfaokiro()
    {
        return this._document;
    }

    public override object yfaokiro(Type outputType)
    {
        // Accepts XmlDocument or any subclass, such as xcjfowah, while null or any other type
        // throws ArgumentException.
        if (outputType != null && (outputType == typeof(XmlDocument) || outputType.IsSubclassOf(typeof(XmlDocument))))
            return this.yfaokiro();

        throw new ArgumentException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 63061)), xcjfowkc.mpsvpjxl("", 57443));
    }

    public override void yfaokirk(XmlNodeList nodeList)
    {
    }

    public override void yfaokirm(Object input)
    {
        if (base.hyxgpurr == null)
            throw new CryptographicException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 61254)));

        this._document = new System.Xml.XmlDocument();
        // Keeps whitespace text when the content is loaded at the end, so the output text stays as
        // it was in the input.
        this._document.PreserveWhitespace = true;
        // Every XPath query in this class resolves its prefixes through this manager.
        this._namespaceManager = new XmlNamespaceManager(this._document.NameTable);
        this._namespaceManager.AddNamespace(xcjfowkc.mpsvpjxl("", 60352), xcjfowkc.mpsvpjxl("", 58587));
        this._namespaceManager.AddNamespace(xcjfowkc.mpsvpjxl("", 63240), xcjfowkc.mpsvpjxl("", 63293));
        this._namespaceManager.AddNamespace(xcjfowkc.mpsvpjxl("", 60607), xcjfowkc.mpsvpjxl("", 62271));
        XmlElement rootElement;
        rootElement = base.hyxgpurr.SelectSingleNode(xcjfowkc.mpsvpjxl("", 61246), this._namespaceManager) as XmlElement;
        if (rootElement == null)
        {
            throw new CryptographicException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 61081)));
        }

        var signatureElement = rootElement.SelectSingleNode(xcjfowkc.mpsvpjxl("", 63700), this._namespaceManager) as XmlElement;
        // A missing signature element is allowed, and when one is found it is removed from the
        // input document itself.
        if (signatureElement != null)
            signatureElement.ParentNode.RemoveChild(signatureElement);
        var contentElement = rootElement.SelectSingleNode(xcjfowkc.mpsvpjxl("", 62520), this._namespaceManager) as XmlElement;
        if (contentElement == null)
            throw new CryptographicException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 57600)));
        var candidateNodes = contentElement.SelectNodes(xcjfowkc.mpsvpjxl("", 62146), this._namespaceManager);
        var count = candidateNodes.Count;
        // Removes descendants whose local name and namespace match, never the root itself, and the
        // namespace is the same URI registered for the second prefix.
        for (var index = 0; index < count; index++)
        {
            if (candidateNodes[index] != rootElement && candidateNodes[index].LocalName == xcjfowkc.mpsvpjxl("", 59543) && candidateNodes[index].NamespaceURI == xcjfowkc.mpsvpjxl("", 63293))
                candidateNodes[index].ParentNode.RemoveChild(candidateNodes[index]);
        }

        var encryptedNodes = contentElement.SelectNodes(xcjfowkc.mpsvpjxl("", 58576), this._namespaceManager);
        if (encryptedNodes.Count > 0)
        {
            if (this._decryptor == null)
                throw new CryptographicException(xcjfovxu.bltbrfqr(xcjfowkc.mpsvpjxl("", 60039)));
            this.DecryptEncryptedNodes(encryptedNodes, this._decryptor);
        }

        // Only the content element's markup, with decrypted parts in place, becomes the output,
        // and anything around it is dropped.
        this._document.InnerXml = contentElement.OuterXml;
    }
}
