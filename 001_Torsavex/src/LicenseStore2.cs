/*
 * Implements ILicenseStore, with license state held in private fields: the XmlLicense list, a byte
 * array, an XDocument, a signature provider and the restriction factory. Every property and method
 * except the constructor forwards to Dispatcher2.Invoke. Each call puts the instance first and
 * then its arguments in declared order into an object array under a key unique to that member, and
 * casts the returned object to the member's type. The constructor requires a restriction factory
 * and stores it, and no other member takes one as an argument.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

sealed class LicenseStore2 : ILicenseStore
{
    private ISignatureProvider _signatureProvider;
    /// <summary>
    /// Readonly and created empty with the instance, so the list object itself is never replaced,
    /// though entries can still be added or removed through the reference.
    /// </summary>
    private readonly List<XmlLicense> _license = new List<XmlLicense>();
    private byte[] _encrypted;
    private IRestrictionFactory _restrictionFactory;
    private XDocument _document;

    public ISignatureProvider SignatureProvider
    {
        get { return (ISignatureProvider)Dispatcher2.Invoke("\uE1A6", new object[] { this }); }
    }

    public byte[] Content
    {
        get { return (byte[])Dispatcher2.Invoke("\uE1A7", new object[] { this }); }
    }

    public LicenseStore2(IRestrictionFactory restrictionFactory)
    {
        // A null factory is rejected before the field is assigned, so a successfully constructed
        // store starts with a non-null factory.
        if (restrictionFactory == null)
        {
            throw new ArgumentNullException("");
        }
        _restrictionFactory = restrictionFactory;
    }

    /// <summary>
    /// A null result from Invoke passes through this reference cast as null instead of throwing.
    /// </summary>
    public IList<XmlLicense> Licenses
    {
        get { return (IList<XmlLicense>)Dispatcher2.Invoke("\uE1A8", new object[] { this }); }
    }

    /// <summary>
    /// Explicit interface implementation, so AllLicenses can only be reached through an
    /// ILicenseStore reference, not on a LicenseStore2 variable.
    /// </summary>
    IEnumerable<ILicense> ILicenseStore.AllLicenses
    {
        get { return (IEnumerable<ILicense>)Dispatcher2.Invoke("\uE1A9", new object[] { this }); }
    }

    public void Load(string path)
    {
        Dispatcher2.Invoke("\uE1AA", new object[] { this, path });
    }

    /// <summary>
    /// This private overload takes an already parsed XDocument, so only members of this class can
    /// call it; outside callers use the path overload.
    /// </summary>
    private void Load(XDocument document)
    {
        Dispatcher2.Invoke("\uE1AB", new object[] { this, document });
    }

    private XmlLicense ReadLicense(XElement node)
    {
        return (XmlLicense)Dispatcher2.Invoke("\uE1AC", new object[] { this, node });
    }

    private void ReadLicense(XElement node, XmlLicense license)
    {
        Dispatcher2.Invoke("\uE1AD", new object[] { this, node, license });
    }

    private void ReadLicenseDetails(XElement node, XmlLicense license)
    {
        Dispatcher2.Invoke("\uE1AE", new object[] { this, node, license });
    }

    /// <summary>
    /// With the cast to DateTime?, a null result comes back as no date, while a boxed DateTime is
    /// unwrapped into a value.
    /// </summary>
    private DateTime? ReadDate(XElement node, string name)
    {
        return (DateTime?)Dispatcher2.Invoke("\uE1AF", new object[] { this, node, name });
    }

    private void ReadValues(XElement node, ICollection<string> values)
    {
        Dispatcher2.Invoke("\uE1B0", new object[] { this, node, values });
    }

    private void ReadNames(XElement node, ICollection<string> names)
    {
        Dispatcher2.Invoke("\uE1B1", new object[] { this, node, names });
    }

    private void ReadRestrictions(XElement node, ICollection<Restriction> restrictions)
    {
        Dispatcher2.Invoke("\uE1B2", new object[] { this, node, restrictions });
    }

    private void ReadFields(XElement node, ICollection<Field> fields)
    {
        Dispatcher2.Invoke("\uE1B3", new object[] { this, node, fields });
    }

    private void ReadFeatures(XElement node, ICollection<Feature> features)
    {
        Dispatcher2.Invoke("\uE1B4", new object[] { this, node, features });
    }

    private Restriction ReadRestriction(XElement node, string licenseId)
    {
        return (Restriction)Dispatcher2.Invoke("\uE1B5", new object[] { this, node, licenseId });
    }

    /// <summary>
    /// Static, so the instance is left out of the argument array and only the node is passed.
    /// </summary>
    private static XElement SelectElement(XElement node)
    {
        return (XElement)Dispatcher2.Invoke("\uE1B6", new object[] { node });
    }

    private void ReadSection(XElement node)
    {
        Dispatcher2.Invoke("\uE1B7", new object[] { this, node });
    }

    private void ReadEntries(XElement node)
    {
        Dispatcher2.Invoke("\uE1B8", new object[] { this, node });
    }

    private ISignatureProvider CreateSignatureProvider(string value)
    {
        return (ISignatureProvider)Dispatcher2.Invoke("\uE1B9", new object[] { this, value });
    }

    /// <summary>
    /// Also static, so provider and reader are packed without this, and whatever Invoke returns is
    /// discarded.
    /// </summary>
    private static void VerifySignature(ISignatureProvider provider, XmlReader reader)
    {
        Dispatcher2.Invoke("\uE1BA", new object[] { provider, reader });
    }
}
