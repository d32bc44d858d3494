using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class PackageDeformatter : SecurePackageDeformatter
    {
        /// <summary>DataObjectTypes for XmlDSig signatures</summary>
        private Type[] xmlDSigDataObjectTypes = { typeof(Stream), typeof(XmlDocument), typeof(XmlNodeList) };

        /// <summary>DataObjectTypes for Stream signatures</summary>
        private Type[] streamDataObjectTypes = { typeof(Stream) };

        private Package package;
        private bool readOnly;

        public PackageDeformatter()
        {
            AlgorithmName = "";
            readOnly = false;
        }

        /// <summary>Gets DataObjectTypes for XmlDSig signatures</summary>
        public override Type[] XmlDSigDataObjectTypes { get { return xmlDSigDataObjectTypes; } }

        /// <summary>Gets DataObjectTypes for Stream signatures</summary>
        public override Type[] StreamDataObjectTypes { get { return streamDataObjectTypes; } }

        /// <summary>
        /// Part nodes are neither stored nor returned; GetPackagePartNodes always yields null.
        /// </summary>
        public override void SetPackagePartNodes(XmlNodeList packagePartStream)
        {
        }

        protected override XmlNodeList GetPackagePartNodes()
        {
            return null;
        }

        /// <summary>
        /// Sets Package Stream or Package to deformat
        /// </summary>
        /// <param name="packagePartStreamOrPackage">Package Stream or Package to deformat</param>
        public override void SetPackage(object packagePartStreamOrPackage)
        {
            XmlResolver res = GetXmlResolver();
            // The checks run in order Stream, XmlDocument, XmlNodeList; only the Stream path
            // passes Password, since the XML constructors take none.
            bool s = packagePartStreamOrPackage is Stream;
            if (s)
            {
                package = new Package((Stream)packagePartStreamOrPackage, readOnly, res, Password);
            }
            else if (packagePartStreamOrPackage is XmlDocument)
            {
                package = new Package((XmlDocument)packagePartStreamOrPackage, res, readOnly);
            }
            else if (packagePartStreamOrPackage is XmlNodeList)
            {
                package = new Package((XmlNodeList)packagePartStreamOrPackage, res, readOnly);
            }
            else
            {
                // Any other object, including null, ends up here and leaves the current package
                // unchanged.
                throw new ArgumentException(ResourceStrings.GetString("UnknownShrDataObjectType"), "packagePartStreamOrPackage");
            }
        }

        /// <summary>
        /// Gets deformatted Package Stream or Package
        /// </summary>
        /// <returns>Deformatted Package Stream or Package</returns>
        public override object GetPackage()
        {
            // Every call returns a fresh MemoryStream over a new byte array, so callers may read
            // or dispose it without affecting the package. Calling this before SetPackage throws
            // because package is still null.
            return new MemoryStream(package.ToByteArray());
        }

        /// <summary>
        /// Gets deformatted Package Stream or Package
        /// </summary>
        /// <param name="dataObjectType">Expected deformatted DataObjectType</param>
        /// <returns>Deformatted Package Stream or Package</returns>
        public override object GetPackage(System.Type dataObjectType)
        {
            // Only Stream or a subclass of Stream is accepted; any other type throws before the
            // package is read. A null dataObjectType throws NullReferenceException here rather
            // than ArgumentException.
            if (!((dataObjectType == typeof(Stream)) || (dataObjectType.IsSubclassOf(typeof(Stream))))) throw new ArgumentException(ResourceStrings.GetString("InvalidShrDataObjectType"), "dataObjectType");
            return new MemoryStream(package.ToByteArray());
        }

        /// <summary>
        /// Gets the hash value for verification against a signed hash value.
        /// </summary>
        /// <param name="hashAlgorithm">Hash algorithm to use to calculate the hash value</param>
        /// <returns>Hash value for verification against a signed hash value.</returns>
        public override byte[] GetHashValue(HashAlgorithm hashAlgorithm)
        {
            // The caller supplies the algorithm, so the hash matches the signature only if it is
            // the one named by the signature description.
            return package.GetHash(hashAlgorithm);
        }
    }
}
