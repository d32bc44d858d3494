using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Validates XML licences: reads them, verifies their signature and checks each licence.
    /// </summary>
    internal sealed class XmlLicenseManager
    {
        private ILicenseFactory licenseFactory;

        private ISignatureProvider signatureProvider;

        private ILicenseContext currentContext;

        public ILicenseFactory LicenseFactory
        {
            get
            {
                if (licenseFactory == null)
                {
                    licenseFactory = new CoreLicenseFactory();
                }

                return licenseFactory;
            }
            set
            {
                licenseFactory = value;
            }
        }

        public ISignatureProvider SignatureProvider
        {
            get
            {
                return signatureProvider;
            }
            set
            {
                signatureProvider = value;
            }
        }

        public ILicenseContext CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    currentContext = new DefaultLicenseContext();
                }

                return currentContext;
            }
            set
            {
                currentContext = value;
            }
        }

        public static bool IsLicenseFile(string licenseText)
        {
            if (string.IsNullOrEmpty(licenseText))
            {
                return false;
            }

            try
            {
                return XDocument.Parse(licenseText).Descendants(XmlLicenseTag.LicenseTag).Any();
            }
            catch (XmlException)
            {
                return false;
            }
        }

        public ILicense Validate(string licenseText, Type type = null, object instance = null)
        {
            if (licenseText == null)
            {
                throw new ArgumentNullException("licenseText");
            }

            XmlLicenseParser parser = new XmlLicenseParser(LicenseFactory);
            parser.Parse(licenseText);

            ISignatureProvider provider = SignatureProvider;
            if (provider == null)
            {
                provider = LicenseReader.GetStrongNameSignature(type) ?? parser.SignatureProvider;
                if (provider == null)
                {
                    throw LicenseCheckResults.NoSignature.CreateException();
                }

                SignatureProvider = provider;
            }

            LicenseReader.EnsurePublicKey(provider);

            if (parser.SignatureValue == null)
            {
                throw LicenseCheckResults.NoSignature.CreateException();
            }

            XDocument signedDocument = new XDocument(parser.Document);
            XmlLicenseParser.GetSignatureNode(signedDocument.Root).Remove();
            byte[] signedData = new XmlCanonicalWriter().ToBytes(signedDocument);
            bool verified;
            try
            {
                verified = provider.Verify(signedData, parser.SignatureValue);
            }
            catch (Exception exception)
            {
                throw LicenseCheckResults.InvalidSignature.CreateException(exception);
            }

            if (!verified)
            {
                throw LicenseCheckResults.InvalidSignature.CreateException();
            }

            ILicenseContext context = CurrentContext;
            List<LicenseCheckResult> errors = new List<LicenseCheckResult>();
            foreach (ILicense license in parser.Licenses)
            {
                LicenseCheckResult result = LicenseReader.ValidateLicense(license, context, type, instance);
                if (result.IsValid())
                {
                    return license;
                }

                errors.Add(result);
            }

            if (errors.Count == 1)
            {
                throw errors[0].CreateException();
            }

            if (errors.Count > 1)
            {
                throw LicenseReader.CreateMultipleLicenseException(errors);
            }

            throw LicenseCheckResults.AssemblyNotLicensed.CreateException();
        }
    }
}
