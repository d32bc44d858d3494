using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Xml;
using Torsavex.Licensing;


/// <summary>
/// Provides functionality for managing the collection of XML licenses.
/// </summary>
internal sealed class XmlLicenseStore : ILicenseSource
{
	private IRestrictionFactory factory;
	private List<XmlLicense> licenses;
	private XmlDocument licensesDocument;
	private ISignatureProvider signatureProvider;
	private byte[] tag;
	/// <summary>
	/// Gets the <see cref="ISignatureProvider"/> object used to sign and verify the managed licenses.
	/// </summary>
	public ISignatureProvider SignatureProvider
	{
		get { return this.signatureProvider; }
	}
	/// <summary>
	/// Gets the signature key of the managed licenses.
	/// </summary>
	public byte[] ContentHash
	{
		get { return this.signatureProvider.PublicKey; }
	}
	/// <summary>
	/// Initializes a new instance of the XmlLicenseStore class.
	/// </summary>
	/// <param name="factory">The <see cref="IRestrictionFactory"/> that creates the collection of restrictions to be supported.</param>
	/// <exception cref="ArgumentNullException"><paramref name="factory"/> is <c>null</c>.</exception>
	public XmlLicenseStore(IRestrictionFactory factory)
	{
		if (factory == null)
		{
			throw new ArgumentNullException("factory");
		}
		this.licenses = new List<XmlLicense>();
		this.factory = factory;
	}
	/// <summary>
	/// Gets a collection of <see cref="XmlLicense"/> objects loaded by the license manager.
	/// </summary>
	public IList<XmlLicense> Licenses
	{
		get { return this.licenses; }
	}
	IEnumerable<ILicense> ILicenseSource.Licenses
	{
		get { return (IEnumerable<ILicense>)CallDispatcher.Invoke("\uE1F8", new object[] { this }); }
	}
	/// <summary>
	/// Loads <see cref="XmlLicense"/> objects from an XML file.
	/// </summary>
	/// <param name="file">XML file to load licenses from.</param>
	public void Load(string file)
	{
		CallDispatcher.Invoke("\uE1F9", new object[] { this, file });
	}
	private void LoadLicenses(XmlDocument document)
	{
		CallDispatcher.Invoke("\uE1FA", new object[] { this, document });
	}
	private XmlLicense LoadLicense(XmlElement element)
	{
		return (XmlLicense)CallDispatcher.Invoke("\uE1FB", new object[] { this, element });
	}
	private void LoadLicenseInfo(XmlElement element, XmlLicense license)
	{
		CallDispatcher.Invoke("\uE1FC", new object[] { this, element, license });
	}
	private void LoadLicenseActivation(XmlElement element, XmlLicense license)
	{
		CallDispatcher.Invoke("\uE1FD", new object[] { this, element, license });
	}
	private DateTime? ReadDate(XmlElement element, string name)
	{
		return (DateTime?)CallDispatcher.Invoke("\uE1FE", new object[] { this, element, name });
	}
	private void LoadLicenseGroups(XmlElement element, ICollection<string> groups)
	{
		CallDispatcher.Invoke("\uE1FF", new object[] { this, element, groups });
	}
	private void LoadLicenseProducts(XmlElement element, ICollection<string> products)
	{
		CallDispatcher.Invoke("\uE200", new object[] { this, element, products });
	}
	private void LoadLicenseRestrictions(XmlElement element, ICollection<Restriction> restrictions)
	{
		CallDispatcher.Invoke("\uE201", new object[] { this, element, restrictions });
	}
	private void LoadLicenseFields(XmlElement element, ICollection<Field> fields)
	{
		CallDispatcher.Invoke("\uE202", new object[] { this, element, fields });
	}
	private void LoadLicenseFeatures(XmlElement element, ICollection<Feature> features)
	{
		CallDispatcher.Invoke("\uE203", new object[] { this, element, features });
	}
	private Restriction CreateRestriction(XmlElement element, string value)
	{
		return (Restriction)CallDispatcher.Invoke("\uE204", new object[] { this, element, value });
	}
	private void ValidateElement(XmlElement element)
	{
		CallDispatcher.Invoke("\uE205", new object[] { this, element });
	}
	private ISignatureProvider GetSignatureProvider(string signatureProvider)
	{
		return (ISignatureProvider)CallDispatcher.Invoke("\uE206", new object[] { this, signatureProvider });
	}
	private static void ValidateXml(ISignatureProvider provider, XmlReader reader)
	{
		CallDispatcher.Invoke("\uE207", new object[] { provider, reader });
	}
}
