namespace CSCore.Licensing
{
    using System.Xml;

    /// <summary>
    /// XmlDocument that creates default attributes as ordinary attributes.
    /// </summary>
    internal sealed class yujlvfsd : XmlDocument
    {
        #region Methods

        protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceUri)
        {
            return this.CreateAttribute(prefix, localName, namespaceUri);
        }

        #endregion Methods
    }
}
