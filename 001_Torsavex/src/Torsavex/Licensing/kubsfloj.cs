/*
 * Provides shared kubsfloi instances for the fixed status codes, plus a guard that throws the
 * result's exception unless its code is 1.
 */
namespace Torsavex.Licensing
{
    internal sealed class kubsfloj
    {
        /// <summary>
        /// Codes 5, 7 and 11 have no shared instance because FromResult builds those per
        /// restriction.
        /// </summary>
        public static kubsfloi Valid = new kubsfloi(1);
        public static kubsfloi AssemblyNotLicensed = new kubsfloi(2);
        public static kubsfloi AssemblyNotSigned = new kubsfloi(3);
        public static kubsfloi BadLicenseFormat = new kubsfloi(4);
        public static kubsfloi ComponentNotLicensed = new kubsfloi(6);
        public static kubsfloi InvalidSignature = new kubsfloi(8);
        public static kubsfloi LicenseExpired = new kubsfloi(9);
        public static kubsfloi NoPublicKey = new kubsfloi(10);
        public static kubsfloi NoSignature = new kubsfloi(12);
        public static kubsfloi TimeRollback = new kubsfloi(13);

        public static void ThrowIfInvalid(kubsfloi result)
        {
            if (!result.IsValid())
            {
                // Called with no argument, so any stored LicenseException becomes the inner cause.
                throw result.ToException();
            }
        }
    }
}
