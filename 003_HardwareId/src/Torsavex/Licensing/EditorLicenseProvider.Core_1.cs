/*
 * Two license providers follow one pattern: reuse the key already saved in the license context,
 * otherwise obtain a fresh key, decode it through a DecodingLicenseContext carrying the provider's
 * signature provider and serializer, and save the key back when a license results.
 * EditorLicenseProvider gets its fresh key from a DesignerLicenseResolver applied to the type's
 * assembly. FileBasedLicenseProvider reads its key as text from the first license file or embedded
 * resource it can find. Errors other than LicenseException are wrapped into one, so callers see a
 * single exception type.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class EditorLicenseProvider : IExtendedLicenseProvider
    {
        ISignatureProvider _signatureProvider;
        ILicenseSerializer _licenseSerializer;

        public ISignatureProvider SignatureProvider {
            get { return _signatureProvider; }
        }

        public ILicenseSerializer LicenseSerializer {
            get { return _licenseSerializer; }
        }

        public License GetLicense (LicenseContext context, Type type, object instance)
        {
            License lic = null;
            try
            {
                // A saved key that decodes to null falls through to the resolver, but a saved key
                // whose decoding throws goes straight to the catch with no fallback.
                string key = context.GetSavedLicenseKey (type, null);
                if (key != null)
                    lic = GetSavedLicense (key, context, type, instance);
                if (lic == null)
                {
                    key = RetrieveDesignerKey (type, instance);
                    if (key != null) lic = GetSavedLicense (key, context, type, instance);
                }
                // Stores whichever key produced the license, so the next call for this type finds
                // it in the context first.
                if (lic != null)
                    context.SetSavedLicenseKey (type, key);
            }
            catch (Exception e)
            {
                // A LicenseException, including the one RetrieveDesignerKey raises, passes through
                // unchanged; anything else is wrapped with the type and instance attached.
                if (e is LicenseException) throw;
                throw new LicenseException (type, instance, e.Message, e);
            }
            return lic;
        }

        protected License GetSavedLicense (string key, LicenseContext context, Type type, object instance)
        {
            return CreateDLX (key).GetLicense (key, context, type, instance);
        }

        protected string GetDesignerKey (Type type, object instance)
        {
            // Only the type's assembly decides the key; instance is not used.
            DesignerLicenseResolver resolver = new DesignerLicenseResolver ();
            return resolver.ResolveKey (type.Assembly);
        }

        private string RetrieveDesignerKey (Type type, object instance)
        {
            try
            {
                return GetDesignerKey (type, instance);
            }
            catch (Exception exc)
            {
                throw new LicenseException (Resources.UnableToRetrieveKey, exc);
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

    internal sealed class FileBasedLicenseProvider : AppSpecificLicenseProvider
    {
        ISignatureProvider signatureProvider;
        /// <summary>
        /// These three settings are static, so every FileBasedLicenseProvider instance in the
        /// AppDomain shares them.
        /// </summary>
        static string [] probeLocations;
        static string licenseFilePath;
        static string licenseEnvironmentKey;
        ILicenseSerializer licenseSerializer;

        public static string [] ProbeLocations {
            get { return probeLocations; }
        }

        public static string LicenseFilePath {
            get { return licenseFilePath; }
        }

        public static string LicenseEnvironmentKey {
            get { return licenseEnvironmentKey; }
        }

        public ISignatureProvider SignatureProvider {
            get { return signatureProvider; }
        }

        public ILicenseSerializer LicenseSerializer {
            get { return licenseSerializer; }
        }

        public FileBasedLicenseProvider ()
        {
        }

        public override License GetLicense (LicenseContext context, Type type, object instance)
        {
            License lic = null;
            try
            {
                string key = context.GetSavedLicenseKey (type, null);
                if (key != null)
                    lic = GetSavedLicense (key, context, type, instance);

                if (lic == null)
                {
                    // Up to 5 attempts with 200 ms between them. This call returns the file's full
                    // text or throws, never null, so on failure the catch below turns its
                    // exception into a LicenseException.
                    key = GetLicenseContentsFromDisk (context, type, 5, 200);
                    if (key != null)
                        lic = GetSavedLicense (key, context, type, instance);
                }
                if (lic != null)
                    context.SetSavedLicenseKey (type, key);
            }
            catch (Exception e)
            {
                if (e is LicenseException) throw;
                throw new LicenseException (type, instance, e.Message, e);
            }
            return lic;
        }

        protected License GetSavedLicense (string key, LicenseContext context, Type type, object instance)
        {
            DecodingLicenseContext dlx = DecodingLicenseContext.Create (key);
            dlx.SignatureProvider = SignatureProvider;
            dlx.LicenseSerializer = LicenseSerializer;
            return dlx.GetLicense (key, context, type, instance);
        }

        /// <summary>
        /// Retries only on IOException, and any other exception escapes at once. Because
        /// FileNotFoundException derives from IOException, a missing license file is retried too:
        /// with the defaults that means 5 attempts and 4 sleeps, about 800 ms, before an
        /// AggregateException holding all 5 failures is thrown.
        /// </summary>
        string GetLicenseContentsFromDisk (LicenseContext context, Type type, int maximumRetries = 5, int retryTimeOut = 200)
        {
            int currentRetry = 0;
            var exs = new List<Exception> ();

            // When multiple AppDomains try to read the same license file, only one AppDomain willls succeed and the rest will receive IOException.
            // This method will retry several times if exception occurs.
            while (currentRetry < maximumRetries)
            {
                try
                {
                    using (Stream stream = GetFileBasedLicenseStream (context, type))
                    using (StreamReader sr = new StreamReader (stream))
                        return sr.ReadToEnd ();
                }
                catch (IOException exc)
                {
                    exs.Add (exc);

                    // No sleep after the last attempt, since the loop is about to give up.
                    if (currentRetry < maximumRetries - 1)
                        Thread.Sleep (retryTimeOut);
                }
                currentRetry++;
            }
            throw new AggregateException (string.Format (Resources.UnableToRetrieveLicenseProvider, maximumRetries), exs);
        }

        /// <summary>
        /// Returns the first source found, in this order: embedded resource, LicenseFilePath, the
        /// file named by the environment variable, the AppDomain's license file, then each probe
        /// directory. The caller owns and disposes the stream. An opening failure in the early
        /// steps escapes as an IOException and so triggers the caller's retry.
        /// </summary>
        Stream GetFileBasedLicenseStream (LicenseContext context, Type type)
        {
            // First, look for a license embedded as a resource in the assembly itself.
            Stream stream = type.Assembly.GetManifestResourceStream (type.FullName + ".lic");
            // For a type Ns.Widget the resource name looked up is "Ns.Widget.lic".
            if (stream != null) return stream;

            // Next, try the app
            string licFile = LicenseFilePath;
            if (CheckLicenseFileExistence (licFile)) return new FileStream (licFile, FileMode.Open, FileAccess.Read, FileShare.Read);

            // The environment variable holds a path to the license file, not its contents.
            if (LicenseEnvironmentKey != null && LicenseEnvironmentKey.Length > 0)
            {
                var filepath = Environment.GetEnvironmentVariable (LicenseEnvironmentKey);
                if (CheckLicenseFileExistence (filepath)) return new FileStream (filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            AppDomainSetup domSetup = AppDomain.CurrentDomain.SetupInformation;
            if (domSetup != null && CheckLicenseFileExistence (domSetup.LicenseFile))
                return new FileStream (domSetup.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);

            // Probe order is the configured ProbeLocations first, then the assembly's directory
            // from the type resolution service, then the module's directory.
            var probeDirs = new List <string> ();
            if (ProbeLocations != null)
                probeDirs.AddRange (ProbeLocations);

            // Finally, try to get the directory location of the license assembly
            if (context != null)
            {
                ITypeResolutionService trs = (ITypeResolutionService)context.GetService (typeof(ITypeResolutionService));
                if (trs != null)
                {
                    string asmloc = trs.GetPathOfAssembly (type.Assembly.GetName ());
                    if (asmloc != null && asmloc.Length > 0)
                        probeDirs.Add (Path.GetDirectoryName (asmloc));
                }
            }

            var module = type.Module;
            if (module != null)
            {
                string modDir = Path.GetDirectoryName (module.FullyQualifiedName);
                if (modDir != null && modDir.Length > 0)
                    probeDirs.Add (modDir);
            }

            Exception exHolder = null;

            string asmName = type.Assembly.GetName ().Name;
            foreach (var dir in probeDirs)
            {
                // A failure in one directory, such as an invalid path, is remembered and the next
                // directory is tried; only the last such exception is kept.
                try
                {
                    // There are two candidates per directory, named after the assembly's simple
                    // name: for assembly MyLib in C:\app, first C:\app\MyLib.lic, then
                    // C:\app\MyLib.licx.
                    for (int i = 0; i <= 1; i++)
                    {
                        string licpath = Path.Combine (dir, asmName);
                        if (i == 0) licpath += ".lic";
                        else licpath += ".licx";
                        if (CheckLicenseFileExistence (licpath))
                        {
                            stream = new FileStream (licpath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            break;
                        }
                    }
                    // The inner break leaves only the for loop; this one stops probing further
                    // directories once a file is open.
                    if (stream != null) break;
                }
                catch (Exception exc) { exHolder = exc; }
            }

            // The stream is still null here only when no directory held either file, and the last
            // probe exception, if any, becomes the inner exception.
            if (stream == null)
                throw new FileNotFoundException (Resources.LicenseFileNotFound, exHolder);

            return stream;
        }

        bool CheckLicenseFileExistence (string licPath)
        {
            // Null or empty paths count as absent, and File.Exists returns false rather than
            // throwing for paths it cannot check.
            if (string.IsNullOrEmpty (licPath)) return false;
            return File.Exists (licPath);
        }
    }
}
