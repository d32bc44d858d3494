/*
 * Finds and builds a license for a component type. GetLicense and GetLicenseAsync first try the
 * key the provider already resolves, then fall back to reading license text, and cache whichever
 * text produced a license. Reading goes through OpenLicenseStream, which probes an embedded
 * resource, a configured file, an environment variable, the AppDomain license file and then
 * assembly-named files in several directories, in that order. Each file candidate passes through
 * TestLicenseRepositoryAt, which raises the file-checking event before the file is used.
 * IOException reads are retried after a delay, a missing license is not retried, and other
 * exceptions reach callers wrapped in LicenseCamelException.
 */
using System;

using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.Design;
using System.Collections.Generic;

namespace CamelLoaderBaseNameSpace
{
    sealed class CamelLoaderBase : CamelLoaderBaseAbstract, ICamelLoader
    {
        private CamelLicenseValidator _Validator;
        private string[] _SearchPool;
        private string _LicenseLocation;
        private string _LicenseVariable;
        private CamelLicenseDecoder _Decoder;
        /// <summary>
        /// Handlers invoked by OnLicenseFileChecking for each existing candidate file; if
        /// Successful reads true after they run, that file is skipped.
        /// </summary>
        private EventHandler<HardwareInfoEventArgs> _LicenseFileChecking;

        /// <summary>
        /// Extra directories searched first in the final search step; when null, only the assembly
        /// and module directories are searched.
        /// </summary>
        public string[] SearchPool
        {
            get
            {
                return _SearchPool;
            }
        }

        /// <summary>
        /// Explicit license file path, tried right after the embedded resource; a null path or a
        /// missing file just moves the search on.
        /// </summary>
        public string LicenseLocation
        {
            get
            {
                return _LicenseLocation;
            }
        }

        /// <summary>
        /// Name of the environment variable that holds a license path or inline license text.
        /// </summary>
        public string LicenseVariable
        {
            get
            {
                return _LicenseVariable;
            }
        }

        /// <summary>
        /// Number of read attempts per lookup; the read loops treat any value below 1 as 1.
        /// </summary>
        public int RetryCount
        {
            get
            {
                return _RetryCount;
            }
        }

        /// <summary>
        /// Delay in milliseconds between two read attempts.
        /// </summary>
        public int RetryDelay
        {
            get
            {
                return _RetryDelay;
            }
        }

        public CamelLicenseValidator Validator
        {
            get
            {
                return _Validator;
            }
        }

        public CamelLicenseDecoder Decoder
        {
            get
            {
                return _Decoder;
            }
        }

        /// <summary>
        /// With these defaults a file that keeps failing with IOException is read five times with
        /// four 100 ms waits, 400 ms in all, before the read gives up.
        /// </summary>
        private int _RetryCount = 5;
        private int _RetryDelay = 100;

        public CamelLoaderBase()
        {
        }

        /// <summary>
        /// This method asks the provider for a license key first. 
        /// If no license is found, then it reads the license from a resource or a file.
        /// </summary>
        /// <param name="provider">A valid <see cref="CamelProvider"/>.</param>
        /// <param name="type">A valid <see cref="Type"/>.</param>
        /// <param name="instance">The type instance.</param>
        /// <returns>The license created or <see langword="null"/>.</returns>
        public CamelBase GetLicense(CamelProvider provider, Type type, object instance)
        {
            CamelBase result = null;
            try
            {
                string str;
                // A key the provider already knows takes precedence over any resource or file.
                str = provider.ResolveLicenseKey(type);
                if (str != null)
                {
                    result = CreateLicense(str, provider, type, instance);
                }
                // Also reached when the provider had a key but CreateLicense returned null for it,
                // so a rejected cached key falls back to reading.
                if (result == null)
                {
                    // Throws FileNotFoundException when no source is found, or AggregateException
                    // when every attempt failed; the catch below wraps both.
                    str = ReadLicenseText(provider, type);
                    if (str != null)
                    {
                        result = CreateLicense(str, provider, type, instance);
                    }
                }
                if (result != null)
                {
                    // str is the text that actually produced the license, either the provider key
                    // or the text just read, so a later lookup can skip reading.
                    provider.CacheLicenseKey(type, str);
                }
            }

            catch (Exception exception)
            {
                // An existing LicenseCamelException is rethrown as is so it is not wrapped twice;
                // anything else is wrapped with the type and instance, so callers handle one
                // exception type.
                if (exception is LicenseCamelException)
                {
                    throw;
                }
                throw new LicenseCamelException(type, instance, exception.Message, exception);
            }

            return result;
        }

        /// <summary>
        /// This method resembles <see cref="GetLicense(CamelProvider, Type, object)"/>, but is asynchronous.
        /// </summary>
        public async Task<CamelBase> GetLicenseAsync(CamelProvider provider, Type type, object instance, CancellationToken cancellationToken = default(CancellationToken))
        {
            CamelBase result = null;
            try
            {
                string name = provider.ResolveLicenseKey(type);
                if (name != null)
                {
                    result = CreateLicense(name, provider, type, instance);
                }
                if (result == null)
                {
                    // A cancelled token surfaces here as OperationCanceledException, which the
                    // catch below wraps like any other error.
                    name = await ReadLicenseTextAsync(provider, type, cancellationToken);
                    if (name != null)
                    {
                        result = CreateLicense(name, provider, type, instance);
                    }
                }
                if (result != null)
                {
                    provider.CacheLicenseKey(type, name);
                }
            }
            catch (Exception exception)
            {
                if (exception is LicenseCamelException)
                {
                    throw;
                }
                throw new LicenseCamelException(type, instance, exception.Message, exception);
            }
            return result;
        }

        /// <summary>
        /// Creates a license through a loader made for <paramref name="licenseKey"/>.
        /// </summary>
        /// <param name="licenseKey">The license key or license text.</param>
        /// <param name="provider">See <see cref="GetLicense(CamelProvider, Type, object)"/></param>.
        /// <param name="type">See <see cref="GetLicense(CamelProvider, Type, object)"/></param>.
        /// <param name="instance">See <see cref="GetLicense(CamelProvider, Type, object)"/></param>.
        /// <returns>The license created or <see langword="null"/>.</returns>
        protected CamelBase CreateLicense(string licenseKey, CamelProvider provider, Type type, Object instance)
        {
            // The key is passed both to pick the loader and to build the license from it.
            return CreateLicenseLoader(licenseKey).CreateLicense(licenseKey, provider, type, instance);
        }

        protected void OnLicenseFileChecking(HardwareInfoEventArgs e)
        {
            // Copying the delegate to a local means the null check and the call see the same value
            // even if a handler is removed in between.
            EventHandler<HardwareInfoEventArgs> handler = _LicenseFileChecking;
            if (handler != null)
            {
                handler.Invoke(this, e);
            }
        }

        private CamelLicenseLoader CreateLicenseLoader(string licenseKey)
        {
            // The loader returned for this key receives this instance's Validator and Decoder
            // before it is used.
            var loader = CamelLicenseLoader.Create(licenseKey);
            loader.Validator = Validator;
            loader.Decoder = Decoder;
            return loader;
        }

        private string ReadLicenseText(CamelProvider provider, Type type)
        {
            List<Exception> errors = new List<Exception>();
            // Example: RetryCount 0 or -3 still gives one attempt; RetryCount 5 gives five.
            int attempts = Math.Max(RetryCount, 1);
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                try
                {
                    using (Stream stream = OpenLicenseStream(provider, type))
                    {
                        return new StreamReader(stream).ReadToEnd();
                    }
                }
                catch (FileNotFoundException)
                {
                    // FileNotFoundException derives from IOException, so this clause must come
                    // before the next one; a license that does not exist is reported at once
                    // instead of being retried.
                    throw;
                }
                catch (IOException exception)
                {
                    // Each failure is kept for the AggregateException. No sleep follows the last
                    // attempt: with five attempts, attempts 0 to 3 sleep and attempt 4 does not.
                    errors.Add(exception);
                    int delay = RetryDelay;
                    if (attempt < attempts - 1 && delay > 0)
                    {
                        Thread.Sleep(delay);
                    }
                }
            }
            // Reached only when every attempt hit an IOException; the inner exceptions list each
            // attempt's error in order.
            throw new AggregateException(string.Format("The license could not be read after {0} attempts.", attempts), errors);
        }

        private async Task<string> ReadLicenseTextAsync(CamelProvider provider, Type type, CancellationToken cancellationToken)
        {
            List<Exception> errors = new List<Exception>();
            int attempts = Math.Max(RetryCount, 1);
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                try
                {
                    using (Stream stream = OpenLicenseStream(provider, type))
                    {
                        return await new StreamReader(stream).ReadToEndAsync();
                    }
                }
                catch (FileNotFoundException)
                {
                    throw;
                }
                catch (IOException exception)
                {
                    errors.Add(exception);
                    int delay = RetryDelay;
                    if (attempt < attempts - 1 && delay > 0)
                    {
                        // The token also cuts the wait short, throwing OperationCanceledException
                        // out of the loop.
                        await Task.Delay(delay, cancellationToken);
                    }
                }
                // Checked after each failed attempt, so cancellation also stops the loop when the
                // delay was skipped. After the last attempt it throws instead of the
                // AggregateException.
                cancellationToken.ThrowIfCancellationRequested();
            }
            throw new AggregateException(string.Format("The license could not be read after {0} attempts.", attempts), errors);
        }

        private Stream OpenLicenseStream(CamelProvider provider, Type type)
        {
            // The resource name is the full type name plus ".lic". For example, type MyLib.Grid
            // looks for "MyLib.Grid.lic" in its own assembly.
            Stream resource = type.Assembly.GetManifestResourceStream(type.FullName + ".lic");
            if (resource != null)
            {
                return resource;
            }

            string location = LicenseLocation;
            // Only status 1 opens the file. Status 0 (empty or missing path) and -1 (skipped after
            // the check event) move on to the next source.
            if (TestLicenseRepositoryAt(location) == 1)
            {
                return new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            string variable = LicenseVariable;
            if (!string.IsNullOrEmpty(variable))
            {
                // The variable's value may be a file path or the license text itself.
                string value = Environment.GetEnvironmentVariable(variable);
                int status = TestLicenseRepositoryAt(value);
                if (status == 1)
                {
                    return new FileStream(value, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                // Inline text is tried only when the value is not an existing file (status 0); a
                // file skipped by the check event (-1) is not reread as text.
                if (status == 0 && TestInline(value))
                {
                    // Encoded as UTF-8 so the StreamReader in the read loops, which defaults to
                    // UTF-8, decodes the same text back.
                    return new MemoryStream(Encoding.UTF8.GetBytes(value));
                }
            }

            AppDomainSetup appDomainSetup = AppDomain.CurrentDomain.SetupInformation;
            if (appDomainSetup != null && TestLicenseRepositoryAt(appDomainSetup.LicenseFile) == 1)
            {
                return new FileStream(appDomainSetup.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            // Directories are searched in this order: configured SearchPool entries, then the
            // assembly's directory from the type resolution service, then the module's directory.
            // Duplicates are tried again.
            List<string> searchPool = new List<string>();
            if (SearchPool != null)
            {
                searchPool.AddRange(SearchPool);
            }

            if (provider != null)
            {
                // The service is only present when the provider offers it, so both the provider
                // and the service may be absent.
                ITypeResolutionService typeResolutionService = (ITypeResolutionService)provider.GetService(typeof(ITypeResolutionService));
                if (typeResolutionService != null)
                {
                    string path = typeResolutionService.GetPathOfAssembly(type.Assembly.GetName());
                    if ((path != null) && (path.Length > 0))
                    {
                        searchPool.Add(Path.GetDirectoryName(path));
                    }
                }
            }

            string modulePath = type.Module.FullyQualifiedName;
            if (modulePath != null)
            {
                string directory = Path.GetDirectoryName(modulePath);
                if (directory != null && directory.Length > 0)
                {
                    searchPool.Add(directory);
                }
            }

            Exception ex = null;
            // For example, search directory C:\app and assembly name MyLib give candidates
            // C:\app\MyLib.lic, C:\app\MyLib.key and C:\app\MyLib.license, in that order.
            string baseString = type.Assembly.GetName().Name;
            foreach (string searchLocation in searchPool)
            {
                try
                {
                    var assemblyLocationLicense = Path.Combine(searchLocation, baseString);
                    string[] licenseSufices = { ".lic", ".key", ".license" };

                    for (int n = 0; n < licenseSufices.Length; n++)
                    {
                        var candidate = assemblyLocationLicense + licenseSufices[n];
                        if (TestLicenseRepositoryAt(candidate) == 1)
                        {
                            return new FileStream(candidate, FileMode.Open, FileAccess.Read, FileShare.Read);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A bad directory entry, such as one that makes Path.Combine throw, does not
                    // stop the search; only the last such error is kept as the inner exception.
                    ex = exc;
                }
            }

            // The read loops rethrow this type at once instead of retrying, since searching again
            // would find nothing new.
            throw new FileNotFoundException("Can not find resource within type context.", ex);
        }

        /// <summary>
        /// Returns true when the value passes the license-key check or matches the XML or JSON
        /// license form; null or empty values return false.
        /// </summary>
        private static bool TestInline(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            if (CamelLicenseLoader.IsLicenseKey(value))
            {
                return true;
            }
            return CamelXmlLicense.IsMatch(value) || CamelJsonLicense.IsMatch(value);
        }

        /// <summary>
        /// Returns 0 for an empty path or a file that does not exist, -1 for an existing file that
        /// is skipped after the check event, and 1 for an existing file to open.
        /// </summary>
        private int TestLicenseRepositoryAt(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return 0;
            }
            if (!File.Exists(path))
            {
                return 0;
            }
            // The event is raised only for files that exist, so handlers never see empty or
            // missing paths.
            HardwareInfoEventArgs args = new HardwareInfoEventArgs(path);
            OnLicenseFileChecking(args);
            if (args.Successful)
            {
                return -1;
            }
            return 1;
        }
    }
}
