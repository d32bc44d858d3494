/*
 * Builds ILicense objects from XML license keys as a LicenseVerifierBase. CreateLicense and its
 * ten private helpers each forward their arguments to CallDispatcher.Invoke under a distinct key.
 * The instance helpers also pass this, and the static ones do not. The helpers work on XmlElement,
 * XPathNavigator, Assembly and RSA values, and they return elements, strings, bytes, an
 * ISignatureProvider or int codes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.XPath;
using Torsavex.Licensing;

internal sealed class XmlLicenseProvider : LicenseVerifierBase
{
	public XmlLicenseProvider()
	{
	}

	public override ILicense CreateLicense(string licenseKey, LicenseContext context, Type type, object instance)
	{
		return (ILicense)CallDispatcher.Invoke("\uE05E", new object[] { this, licenseKey, context, type, instance });
	}

	private string ResolveLicenseKey(string licenseKey, Type type, object instance)
	{
		return (string)CallDispatcher.Invoke("\uE05F", new object[] { this, licenseKey, type, instance });
	}

	private int ValidateLicense(XmlLicense license, LicenseContext context, Type type, object instance)
	{
		return (int)CallDispatcher.Invoke("\uE060", new object[] { this, license, context, type, instance });
	}

	/// <summary>
	/// Static: yields an XmlElement from an XPathNavigator and an Assembly, using no instance
	/// state.
	/// </summary>
	private static XmlElement FindLicenseElement(XPathNavigator navigator, Assembly assembly)
	{
		return (XmlElement)CallDispatcher.Invoke("\uE061", new object[] { navigator, assembly });
	}

	private int ValidateElement(XmlElement element, Type type)
	{
		return (int)CallDispatcher.Invoke("\uE062", new object[] { this, element, type });
	}

	private int ValidateSignature(XmlElement element, XmlElement signatureElement, Type type)
	{
		return (int)CallDispatcher.Invoke("\uE063", new object[] { this, element, signatureElement, type });
	}

	private ISignatureProvider GetSignatureProvider(XmlElement element, Type type)
	{
		return (ISignatureProvider)CallDispatcher.Invoke("\uE064", new object[] { this, element, type });
	}

	private static byte[] GetSignatureBytes(XmlElement element)
	{
		return (byte[])CallDispatcher.Invoke("\uE065", new object[] { element });
	}

	/// <summary>
	/// Takes two elements and an RSA instance and returns an int code, unlike
	/// SignatureVerifier.Verify, which returns a bool.
	/// </summary>
	private static int VerifyRsaSignature(XmlElement element, XmlElement signatureElement, RSA rsa)
	{
		return (int)CallDispatcher.Invoke("\uE066", new object[] { element, signatureElement, rsa });
	}

	private static XmlElement GetSignatureElement(XmlElement element)
	{
		return (XmlElement)CallDispatcher.Invoke("\uE067", new object[] { element });
	}

	private static XmlElement GetDataElement(XmlElement element)
	{
		return (XmlElement)CallDispatcher.Invoke("\uE068", new object[] { element });
	}
}
