/// <summary>
/// Overrides GetLicense from LicenseProviderBase, taking a license key, a LicenseContext, a type
/// and an instance and returning an ILicense. Private helpers split the work: resolving the key
/// string, finding a license element through an XPathNavigator and an assembly, and checking that
/// element against a separate signature element. Others obtain a signature provider, read the
/// signature bytes and verify with an RSA key. The checks report ints, and every member forwards to
/// Dispatcher2.Invoke, with instance members passing the provider first.
/// </summary>
internal sealed class XmlLicenseProvider : LicenseProviderBase {
    public override Torsavex.Licensing.ILicense GetLicense(string licenseKey, System.ComponentModel.LicenseContext context, System.Type type, object instance) {
        string key = "\uE2A8";
        object[] args = new object[5];
        args[0] = this;
        args[1] = licenseKey;
        args[2] = context;
        args[3] = type;
        args[4] = instance;
        // A null result passes through as null; any object that is not an ILicense makes the cast
        // throw InvalidCastException.
        return (Torsavex.Licensing.ILicense)Dispatcher2.Invoke(key, args);
    }
    private string ResolveLicenseKey(string licenseKey, System.Type type, object instance) {
        string key = "\uE2A9";
        object[] args = new object[4];
        args[0] = this;
        args[1] = licenseKey;
        args[2] = type;
        args[3] = instance;
        return (string)Dispatcher2.Invoke(key, args);
    }
    private int ValidateLicense(Torsavex.Licensing.XmlLicense license, System.ComponentModel.LicenseContext context, System.Type type, object instance) {
        string key = "\uE2AA";
        object[] args = new object[5];
        args[0] = this;
        args[1] = license;
        args[2] = context;
        args[3] = type;
        args[4] = instance;
        // Outcomes come back as boxed ints rather than bools, so callers compare codes. A null
        // return would throw NullReferenceException when unboxed.
        return (int)Dispatcher2.Invoke(key, args);
    }
    private static System.Xml.XmlElement FindLicenseElement(System.Xml.XPath.XPathNavigator navigator, System.Reflection.Assembly assembly) {
        string key = "\uE2AB";
        object[] args = new object[2];
        args[0] = navigator;
        args[1] = assembly;
        return (System.Xml.XmlElement)Dispatcher2.Invoke(key, args);
    }
    private int ValidateElement(System.Xml.XmlElement licenseElement, System.Type type) {
        string key = "\uE2AC";
        object[] args = new object[3];
        args[0] = this;
        args[1] = licenseElement;
        args[2] = type;
        return (int)Dispatcher2.Invoke(key, args);
    }
    private int ValidateSignature(System.Xml.XmlElement licenseElement, System.Xml.XmlElement signatureElement, System.Type type) {
        string key = "\uE2AD";
        object[] args = new object[4];
        args[0] = this;
        args[1] = licenseElement;
        args[2] = signatureElement;
        args[3] = type;
        return (int)Dispatcher2.Invoke(key, args);
    }
    private Torsavex.Licensing.ISignatureProvider GetSignatureProvider(System.Xml.XmlElement licenseElement, System.Type type) {
        string key = "\uE2AE";
        object[] args = new object[3];
        args[0] = this;
        args[1] = licenseElement;
        args[2] = type;
        return (Torsavex.Licensing.ISignatureProvider)Dispatcher2.Invoke(key, args);
    }
    private static byte[] ReadSignature(System.Xml.XmlElement signatureElement) {
        string key = "\uE2AF";
        object[] args = new object[1];
        args[0] = signatureElement;
        return (byte[])Dispatcher2.Invoke(key, args);
    }
    /// <summary>
    /// Static because the RSA key arrives from the caller rather than from the provider. The RSA
    /// object is passed as is and is not disposed here.
    /// </summary>
    private static int VerifyElementSignature(System.Xml.XmlElement licenseElement, System.Xml.XmlElement signatureElement, System.Security.Cryptography.RSA rsa) {
        string key = "\uE2B0";
        object[] args = new object[3];
        args[0] = licenseElement;
        args[1] = signatureElement;
        args[2] = rsa;
        return (int)Dispatcher2.Invoke(key, args);
    }
    private static System.Xml.XmlElement GetSignatureElement(System.Xml.XmlElement licenseElement) {
        string key = "\uE2B1";
        object[] args = new object[1];
        args[0] = licenseElement;
        return (System.Xml.XmlElement)Dispatcher2.Invoke(key, args);
    }
    /// <summary>
    /// These static lookups take only elements, so they use no provider state.
    /// </summary>
    private static System.Xml.XmlElement GetLicenseElement(System.Xml.XmlElement element) {
        string key = "\uE2B2";
        object[] args = new object[1];
        args[0] = element;
        return (System.Xml.XmlElement)Dispatcher2.Invoke(key, args);
    }
}
