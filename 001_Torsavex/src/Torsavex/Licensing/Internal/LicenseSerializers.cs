using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;


namespace Torsavex.Licensing.Internal
{
    /// <summary>
    /// Provides license build support for XML licenses
    /// </summary>
    internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
    {
        /// <summary>
        /// Returns a license builder instance used to build the concerete license type.
        /// </summary>
        public ILicenseBuilder GetLicenseBuilder()
        {
            // A new builder is returned on each call, so no builder state is shared between
            // callers.
            return new XmlLicenseBuilder();
        }
    }

    /// <summary>
    /// Filters enumeration of ILicense to return a license type
    /// specified in the constructor only.
    /// </summary>
    internal sealed partial class LicenseListFilter : IEnumerable<ILicense>
    {
        private IEnumerable _source;
        private LicenseTypeKey _licenseType;

        /// <summary>
        /// Creates a new license list filter instance.
        /// </summary>
      /// <param name="source">
      /// The source collection.
      /// </param>
      /// <param name="licenseType">
      /// The license type to return.
      /// </param>
      private LicenseListFilter(IEnumerable source, Type licenseType)
        {
            // Only source is checked here; a null licenseType fails on the next line with a
            // NullReferenceException instead.
            if (source == null) throw new ArgumentNullException("source");
            _source = source;
            // Licenses are matched by the parsed type key rather than the Type object, so the
            // comparison goes through the assembly-qualified name.
            _licenseType = LicenseTypeName.Parse(licenseType.AssemblyQualifiedName).Key;
        }
    }

    /// <summary>
    /// Implements serialization of an <see cref="IList&lt;ILicense&gt;"/> instance.
    /// </summary>
    internal sealed partial class LicenseListSerializer : ILicenseListSerializer
    {
        private ISignatureProvider _signatureProvider;
        private XmlLicenseProvider _provider;
        private List<ILicense> _licenses;
        private byte[] _serializedData;
        private XDocument _document;

        public LicenseListSerializer(XmlLicenseProvider licenses)
        {
            // Fails early so that later serialization never has to handle a missing provider.
            if (licenses == null) throw new ArgumentNullException("licenses");

            // Starts with an empty list; signature provider, serialized data and document stay
            // null until set elsewhere.
            _licenses = new List<ILicense>();
            _provider = licenses;
        }
    }
}
