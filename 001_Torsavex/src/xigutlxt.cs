/*
 * Implements xigutluu around a required xigutlxs reader and a list of licenses, and also holds a
 * signature provider, signature bytes and an XDocument. Every property and method, the constructor
 * aside, forwards to qxuvogwr with this instance. Some also pass their own MethodBase, resolved
 * against the runtime type. The private helpers take an XDocument or XElement, sometimes paired
 * with a collection of strings, restrictions, fields or features, or with a name for reading a
 * nullable date. hoqrxrkz and hoqrxrld are static and pass no instance.
 */
using Torsavex.Licensing;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

internal sealed class xigutlxt :
    xigutluu
{
    /// <summary>
    /// Only licenses and licenseReader are set by the constructor. signatureProvider, signature and
    /// document stay null until other code assigns them.
    /// </summary>
    private ISignatureProvider signatureProvider;
    private xigutlxs licenseReader;
    private List<ILicense> licenses;
    private byte[] signature;
    private XDocument document;

    public ISignatureProvider xkrtgghg
    {
        get
        {
            return (ISignatureProvider)xigutmjg.qxuvogwr(5375660, null, this, null);
        }
    }

    public byte[] xkrtgghh
    {
        get
        {
            return (byte[])xigutmjg.qxuvogwr(5375562, null, this, null);
        }
    }

    public XDocument xkrtgghi
    {
        get
        {
            return (XDocument)xigutmjg.qxuvogwr(5375341, null, this, null);
        }
    }

    public xigutlxt(xigutlxs reader)
    {
        // The null check runs before any field is assigned, so a rejected call leaves no partially
        // built instance in use.
        if ((reader == null))
        {
            throw new ArgumentNullException(xigutmiv.qxuvogvt(18958));
        }
        // The list is created here, so licenses is never null after construction, even before any
        // license has been added.
        this.licenses = new List<ILicense>();
        this.licenseReader = reader;
    }

    public IList<ILicense> xkrtgghj
    {
        get
        {
            return (IList<ILicense>)xigutmjg.qxuvogwr(5374988, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
    }

    /// <summary>
    /// This is an explicit implementation, so it is reachable only through a xigutluu reference,
    /// not through an xigutlxt variable.
    /// </summary>
    IEnumerable<ILicense> xigutluu.xkrtgghk
    {
        get
        {
            return (IEnumerable<ILicense>)xigutmjg.qxuvogwr(5376823, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
    }

    public void oamxgorp(string text)
    {
        object[] args = new object[] { text };
        xigutmjg.qxuvogwr(5376385, null, this, args);
    }

    private void hoqrxrko(XDocument doc, string text)
    {
        object[] args = new object[] { doc, text };
        xigutmjg.qxuvogwr(5377915, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private XmlLicense hoqrxrkp(XElement element, string text)
    {
        object[] args = new object[] { element, text };
        return (XmlLicense)xigutmjg.qxuvogwr(5377091, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrkq(XElement element, XmlLicense license)
    {
        object[] args = new object[] { element, license };
        xigutmjg.qxuvogwr(5393089, null, this, args);
    }

    private void hoqrxrkr(XElement element, XmlLicense license)
    {
        object[] args = new object[] { element, license };
        xigutmjg.qxuvogwr(5394419, null, this, args);
    }

    private DateTime? hoqrxrks(XElement element, string name)
    {
        object[] args = new object[] { element, name };
        return (DateTime?)xigutmjg.qxuvogwr(5432683, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrkt(XElement element, ICollection<string> items)
    {
        object[] args = new object[] { element, items };
        xigutmjg.qxuvogwr(5421638, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrku(XElement element, ICollection<string> items)
    {
        object[] args = new object[] { element, items };
        xigutmjg.qxuvogwr(5421141, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrkv(XElement element, ICollection<Restriction> restrictions)
    {
        object[] args = new object[] { element, restrictions };
        xigutmjg.qxuvogwr(5422394, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrkw(XElement element, ICollection<Field> fields)
    {
        object[] args = new object[] { element, fields };
        xigutmjg.qxuvogwr(5407381, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private void hoqrxrkx(XElement element, ICollection<Feature> features)
    {
        object[] args = new object[] { element, features };
        xigutmjg.qxuvogwr(5408526, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }

    private Restriction hoqrxrky(XElement element)
    {
        object[] args = new object[] { element };
        return (Restriction)xigutmjg.qxuvogwr(5407896, null, this, args);
    }

    /// <summary>
    /// Being static, it passes null as the target, so no field of an instance takes part in the
    /// call.
    /// </summary>
    public static XElement hoqrxrkz(XElement element)
    {
        object[] args = new object[] { element };
        return (XElement)xigutmjg.qxuvogwr(5407859, null, null, args);
    }

    private void hoqrxrla(XDocument doc)
    {
        object[] args = new object[] { doc };
        xigutmjg.qxuvogwr(5409627, null, this, args);
    }

    private void hoqrxrlb(XElement element)
    {
        object[] args = new object[] { element };
        xigutmjg.qxuvogwr(5408982, null, this, args);
    }

    /// <summary>
    /// Returns an ISignatureProvider built from the given string. Any stored provider is reached
    /// through xkrtgghg, which forwards under its own id.
    /// </summary>
    private ISignatureProvider hoqrxrlc(string text)
    {
        object[] args = new object[] { text };
        return (ISignatureProvider)xigutmjg.qxuvogwr(5420272, null, this, args);
    }

    /// <summary>
    /// Static, so the provider and XmlReader are the only inputs, and no instance field is read or
    /// set here.
    /// </summary>
    private static void hoqrxrld(ISignatureProvider provider, XmlReader reader)
    {
        object[] args = new object[] { provider, reader };
        xigutmjg.qxuvogwr(5410615, null, null, args);
    }
}
