/*
 * Produces a license for a type from text rather than a file. It first tries the text returned by
 * the context's vpuxkyne, and otherwise generates a key with xcjfowdm from the type's assembly and
 * parses that key as license text. A successful result has its text passed back through vpuxkynf.
 * The class implements xcjfowdu directly, so a composite provider calls it through the synchronous
 * GetLicense. Errors are rewrapped as xcjfowao unless they already are one.
 */
using System;
using System.Security.Cryptography;

namespace xcjfowca
{
    internal sealed class GeneratedKeyLicenseProvider : xcjfowdu
    {
        private xcjfowcq validator;
        private xcjfowcs settings;
        public xcjfowcq Validator => validator;
        public xcjfowcs Settings => settings;

        public xcjfowbz GetLicense(xcjfowcg context, Type type, object instance)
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
                    // null.
                    contents = TryGenerateKey(type, instance);

                    if (contents != null)
                    {
                        license = ParseLicense(contents, context, type, instance);
                    }
                }

                if (license != null)
                {
                    context.vpuxkynf(type, contents);
                }
            }
            catch (Exception ex)
            {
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
            return CreateParser(contents).lajvnvva(contents, context, type, instance);
        }
        protected string GenerateKey(Type type, object instance)
        {
            xcjfowdm generator = new xcjfowdm();
            // The generator receives only type.Assembly.
            return generator.pjobwivp(type.Assembly);
        }
        private string TryGenerateKey(Type type, object instance)
        {
            try
            {
                return GenerateKey(type, instance);
            }
            catch (Exception ex)
            {
                // This xcjfowao is rethrown unchanged by GetLicense's catch, so the inner cause is
                // wrapped only once.
                throw new xcjfowao(xcjfowkc.mpsvpjxl("LicenseClassNameKeyGenerationFault", 63415), ex);
            }
        }
        private xcjfowbk CreateParser(string contents)
        {
            // The parser is selected by gkiusbui from the text itself, then given the validator
            // and settings before parsing.
            xcjfowbk parser = xcjfowbk.gkiusbui(contents);
            parser.lmbdrevk = Validator;
            parser.lmbdrevl = Settings;
            return parser;
        }
    }
}
