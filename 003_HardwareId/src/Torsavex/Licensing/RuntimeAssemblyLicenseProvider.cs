/*
 * Grants a license for a type by reusing the key saved in the license context, or else by
 * resolving one from the type's assembly with a DesignerLicenseResolver. Either key is decoded
 * through a DecodingLicenseContext built with this provider's signature provider and serializer. A
 * key that yields a license is saved back into the context.
 */
using System;
using System.ComponentModel;

namespace Torsavex.Licensing
{
    internal sealed class RuntimeAssemblyLicenseProvider : AppSpecificLicenseProvider
    {
        ISignatureProvider _signatureProvider;
        ILicenseSerializer _licenseSerializer;

        public RuntimeAssemblyLicenseProvider ()
        {
        }

        public ISignatureProvider SignatureProvider {
            get { return _signatureProvider; }
        }

        public ILicenseSerializer LicenseSerializer {
            get { return _licenseSerializer; }
        }

        public override License GetLicense (LicenseContext context, Type type, object instance)
        {
            License lic = null;

            try {
                string key = context.GetSavedLicenseKey (type, null);
				if (key != null) 
					lic = GetSavedLicense (key, context, type, instance);

                if (lic == null) {
                    // Reached when no key was saved or the saved one decoded to null; a saved key
                    // whose decoding throws skips this step.
                    key = RetrieveRuntimeKey (type, instance);
                    if (key != null)
						lic = GetSavedLicense (key, context, type, instance);
                }

                if (lic != null)
                    context.SetSavedLicenseKey (type, key);
            } catch (Exception exc) {
                // The LicenseException from RetrieveRuntimeKey passes through unchanged, and other
                // failures are wrapped with the type and instance.
                if (exc is LicenseException)
					throw;

                throw new LicenseException (type, instance, exc.Message, exc);
            }

            return lic;
        }

        protected License GetSavedLicense (string key, LicenseContext context, Type type, object instance)
        {
            return CreateDLX (key).GetLicense (key, context, type, instance);
        }

        protected string GetRuntimeKey (Type type, object instance)
        {
            // Only the type's assembly decides the key; instance is not used.
            DesignerLicenseResolver resolver = new DesignerLicenseResolver ();
            return resolver.ResolveKey (type.Assembly);
        }

		string RetrieveRuntimeKey (Type type, object instance)
        {
            try {
                return GetRuntimeKey (type, instance);
            } catch (Exception exc) {
                throw new LicenseException (Resources.UnableToRetrieveRuntimeKey, exc);
            }
        }

        private DecodingLicenseContext CreateDLX (string key)
        {
            DecodingLicenseContext dlx = DecodingLicenseContext.Create (key);
            dlx.SignatureProvider = SignatureProvider;
            dlx.LicenseSerializer = LicenseSerializer;
            return dlx;
        }
    }
}
