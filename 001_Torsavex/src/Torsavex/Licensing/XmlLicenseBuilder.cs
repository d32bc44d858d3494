/*
 * Collects licenses in a list and exposes the ones marked valid, next to an optional signature
 * context and accessors for a provider, certificate and XML document. Both constructors create the
 * list, so Licenses is never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseBuilder : ILicenseBuilder
    {
        private ISignatureProvider _provider;
        private SignatureContext _signatureContext;
        private List<ILicense> _licenses;
        private byte[] _certificate;
        private XDocument _licenseDocument;

        public ISignatureProvider Provider
        {
            get { return _provider; }
        }

        public byte[] Certificate
        {
            get { return _certificate; }
        }

        public XDocument XmlDocument
        {
            get { return _licenseDocument; }
        }

        public XmlLicenseBuilder()
        {
            _licenses = new List<ILicense>();
        }

        public XmlLicenseBuilder(SignatureContext provider)
        {
            // Only this constructor rejects null; the parameterless one leaves the signature
            // context unset.
            if (provider == null) throw new ArgumentNullException("provider");

            _licenses = new List<ILicense>();
            _signatureContext = provider;
        }

        public IList<ILicense> Licenses
        {
            get { return _licenses; }
        }

        IEnumerable<ILicense> ILicenseBuilder.ValidLicenses
        {
            // This is a deferred query that reads Status on each enumeration, so licenses added or
            // changed after it is obtained are still counted.
            get { return from l in _licenses where l.Status == LicenseStatus.Valid select l; }
        }
    }
}
