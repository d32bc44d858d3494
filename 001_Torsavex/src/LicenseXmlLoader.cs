/*
 * Produces a byte array from license XML given as a node, a document or a string. Every method
 * passes this instance and its input to CallDispatcher.Invoke. The private reader and node-copy
 * methods are dispatched the same way under their own keys.
 */
using System.IO.Compression;
using System.Xml;

internal sealed class LicenseXmlLoader {
    /// <summary>
    /// Instance state, so it can differ between loaders.
    /// </summary>
    private bool compressed;
    public LicenseXmlLoader() {
    }
    public byte[] LoadFromNode(XmlNode node) {
        return (byte[])CallDispatcher.Invoke("\uE1AE", new object[2]{this, node});
    }
    public byte[] LoadFromDocument(XmlDocument document) {
        return (byte[])CallDispatcher.Invoke("\uE1AF", new object[2]{this, document});
    }
    public byte[] LoadFromString(string xml) {
        return (byte[])CallDispatcher.Invoke("\uE1B0", new object[2]{this, xml});
    }
    private byte[] LoadFromReader(XmlReader reader) {
        return (byte[])CallDispatcher.Invoke("\uE1B1", new object[2]{this, reader});
    }
    private void CopyNode(XmlReader reader, XmlWriter writer) {
        CallDispatcher.Invoke("\uE1B2", new object[3]{this, reader, writer});
    }
}
