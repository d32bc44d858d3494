/*
 * Obtains license text for a type and parses it into a license. It first tries the text returned
 * by the context's vpuxkyne and otherwise reads a license stream, retrying on I/O errors. The
 * parser is chosen from the text and receives this provider's validator and settings. Once a
 * license is produced, its text is passed back through the context's vpuxkynf. Stream lookup tries
 * a manifest resource, a configured path, an environment variable, the AppDomain's license file,
 * and then several directories in order. Errors other than xcjfowao are rewrapped as xcjfowao.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace xcjfowca
{
    internal sealed class FileLicenseProvider : LicenseProviderBase
    {
        private xcjfowcq validator;
        private static string[] searchDirectories;
        private static string licenseFilePath;
        private static string environmentVariableName;
        private xcjfowcs settings;
        public static string[] SearchDirectories => searchDirectories;
        public static string LicenseFilePath => licenseFilePath;
        public static string EnvironmentVariableName => environmentVariableName;
        public xcjfowcq Validator => validator;
        public xcjfowcs Settings => settings;
        public override xcjfowbz GetLicense(xcjfowcg context, Type type, object instance)
        {
            xcjfowbz license = null;

            try
            {
                string contents = context.vpuxkyne(type);

                if (contents != null)
                {
                    license = ParseLicense(contents, context, type, instance);
                }

                if (license == null)
                {
                    // Reached both when no text came from the context and when that text parsed to
                    // null. The read either returns text or throws.
                    contents = ReadLicenseContents(context, type, 5, 200);

                    if (contents != null)
                    {
                        license = ParseLicense(contents, context, type, instance);
                    }
                }

                if (license != null)
                {
                    // Whichever source produced the license, the text it came from is handed to
                    // the context.
                    context.vpuxkynf(type, contents);
                }
            }
            catch (Exception ex)
            {
                // xcjfowao passes through unchanged so it is not wrapped twice. Anything else,
                // including the retry AggregateException and a FileNotFoundException, becomes an
                // xcjfowao with the original as its inner exception.
                if (ex is xcjfowao)
                {
                    throw;
                }
                throw new xcjfowao(type, instance, ex.Message, ex);
            }

            return license;
        }
        protected xcjfowbz ParseLicense(string contents, xcjfowcg context, Type type, object instance)
        {
            xcjfowbk parser = xcjfowbk.gkiusbui(contents);
            parser.lmbdrevk = Validator;
            parser.lmbdrevl = Settings;
            return parser.lajvnvva(contents, context, type, instance);
        }
        private string ReadLicenseContents(xcjfowcg context, Type type, int retryCount = 5, int retryDelay = 200)
        {
            int attempt = 0;
            List<Exception> exceptions = new List<Exception>();
            // Only IOException is retried. FileNotFoundException derives from it, so a missing
            // file is also tried retryCount times. With the defaults that means 5 attempts and 4
            // sleeps of 200 ms, about 800 ms, before an AggregateException holding 5 errors. Other
            // exceptions escape at once, and a retryCount of 0 throws with an empty list.
            while (attempt < retryCount)
            {
                try
                {
                    using (Stream s = OpenLicenseStream(context, type))
                    {
                        return new StreamReader(s).ReadToEnd();
                    }
                }
                catch (IOException ex)
                {
                    exceptions.Add(ex);
                    // No sleep follows the last attempt, since the loop ends right after it.
                    if (attempt < retryCount - 1)
                    {
                        System.Threading.Thread.Sleep(retryDelay);
                    }
                }
                attempt++;
            }
            throw new AggregateException(string.Format(xcjfowkc.mpsvpjxl("ExceedRetryCount", 62434), retryCount), exceptions);
        }
        private Stream OpenLicenseStream(xcjfowcg context, Type type)
        {
            // The resource name is the type's full name followed by the LicenseFileExtension
            // string.
            Stream stream = type.Assembly.GetManifestResourceStream(type.FullName + xcjfowkc.mpsvpjxl("LicenseFileExtension", 58760));
            if (stream != null) return stream;

            string licensePath = LicenseFilePath;
            // FileExists treats a null or empty path as absent, so an unset static path or
            // environment variable simply falls through.
            if (FileExists(licensePath))
            {
                return new FileStream(licensePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            string environmentName = EnvironmentVariableName;
            if (!string.IsNullOrEmpty(environmentName))
            {
                string environmentPath = Environment.GetEnvironmentVariable(environmentName);
                if (FileExists(environmentPath))
                {
                    return new FileStream(environmentPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
            }

            var setup = AppDomain.CurrentDomain.SetupInformation;
            if (setup != null && FileExists(setup.LicenseFile))
            {
                return new FileStream(setup.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            // Directories are searched in order: configured ones first, then the assembly's
            // directory from the context's ITypeResolutionService if one is supplied, then the
            // module's directory. The first match wins.
            var searchPaths = new List<string>();
            if (SearchDirectories != null)
            {
                searchPaths.AddRange(SearchDirectories);
            }

            if (context != null)
            {
                var typeResolver = context.vpuxkyng(typeof(ITypeResolutionService)) as ITypeResolutionService;
                if (typeResolver != null)
                {
                    string assemblyPath = typeResolver.GetPathOfAssembly(type.Assembly.GetName());
                    if (assemblyPath != null && assemblyPath.Length > 0)
                    {
                        searchPaths.Add(Path.GetDirectoryName(assemblyPath));
                    }
                }
            }

            string modulePath = type.Module.FullyQualifiedName;
            if (modulePath != null)
            {
                string moduleDir = Path.GetDirectoryName(modulePath);
                if (moduleDir != null && moduleDir.Length > 0)
                {
                    searchPaths.Add(moduleDir);
                }
            }

            Exception lastException = null;
            // Candidate files are named after the assembly's simple name, not after the type.
            string fileName = type.Assembly.GetName().Name;

            foreach (var searchPath in searchPaths)
            {
                try
                {
                    string possiblePath = null;
                    bool found = false;

                    // Pass 0 tries the LicenseFileExtension suffix and pass 1 the
                    // CompiledLicenseFileExtension suffix. For example, assembly name Foo in
                    // directory D gives D/Foo plus the first suffix, then D/Foo plus the second.
                    for (int pass = 0; pass <= 1; pass++)
                    {
                        possiblePath = Path.Combine(searchPath, fileName);
                        if (pass == 0)
                        {
                            possiblePath += xcjfowkc.mpsvpjxl("LicenseFileExtension", 58760);
                        }
                        else
                        {
                            possiblePath += xcjfowkc.mpsvpjxl("CompiledLicenseFileExtension", 60777);
                        }

                        if (FileExists(possiblePath))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        stream = new FileStream(possiblePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one directory, such as an invalid path or a file that cannot be
                    // opened, does not stop the search. Only the last such error is kept, and it
                    // becomes the inner exception below.
                    lastException = ex;
                }
            }

            // Still null here only if every source and directory came up empty.
            if (stream == null)
            {
                throw new FileNotFoundException(xcjfowkc.mpsvpjxl("LicenseFileUnavailableFault", 62000), lastException);
            }

            return stream;
        }

        private bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }
}
