/*
 * Wraps the canonicalizer xcjfovyo as an xcjfovzx transform. yfaokirm builds a new xcjfovyo from a
 * Stream, XmlDocument or XmlNodeList input, and the getters then either copy its canonical bytes
 * (opkkvjpp) into a fresh MemoryStream or hash them (opkkvjpq). yfaokirm must run first, because
 * canonicalXml starts out null. includeComments is never assigned, so false is always passed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

internal sealed class CanonicalXmlTransform : xcjfovzx
{
    /// <summary>
    /// The input types accepted here are the ones that yfaokirm's branches test, checked in the
    /// same order.
    /// </summary>
    private Type[] inputTypes = new Type[] { typeof(Stream), typeof(XmlDocument), typeof(XmlNodeList) };

    private Type[] outputTypes = new Type[] { typeof(Stream) };

    private xcjfovyo canonicalXml;

    private bool includeComments;

    public CanonicalXmlTransform()
    {
        hyxgpurp = "";
    }

    public override Type[] uyevpcyh
    {
        get
        {
            return inputTypes;
        }
    }

    public override Type[] uyevpcyi
    {
        get
        {
            return outputTypes;
        }
    }

    public override void yfaokirk(XmlNodeList nodeList)
    {
    }

    protected override XmlNodeList yfaokirl()
    {
        return null;
    }

    public override void yfaokirm(object input)
    {
        XmlResolver resolver = crvrjrrx();
        if (input is Stream)
        {
            // Only the Stream path also passes the base member hyxgpurm, and its argument order
            // differs from the other two constructors.
            canonicalXml = new xcjfovyo((Stream) input, includeComments, resolver, hyxgpurm);
        }
        else if (input is XmlDocument)
        {
            canonicalXml = new xcjfovyo((XmlDocument) input, resolver, includeComments);
        }
        else if (input is XmlNodeList)
        {
            canonicalXml = new xcjfovyo((XmlNodeList) input, resolver, includeComments);
        }
        else {
            // Any other type, including a null input, throws here, and canonicalXml keeps its
            // previous value.
            throw new ArgumentException(xcjfovxu.bltbrfqr("Type of input object is invalid."), "obj");
        }
    }

    public override object yfaokiro()
    {
        return new MemoryStream(canonicalXml.opkkvjpp());
    }

    public override object yfaokiro(Type type)
    {
        // Stream itself passes the first test. Any subclass passes the second. Anything else
        // throws before canonicalization is touched.
        if (type != typeof(Stream))
        {
            if (!type.IsSubclassOf(typeof(Stream)))
            {
                throw new ArgumentException(xcjfovxu.bltbrfqr("The ReturnType must be either System.IO.Stream or a class derived from it."), "type");
            }
        }

        return new MemoryStream(canonicalXml.opkkvjpp());
    }

    public override byte[] yfaokirp(HashAlgorithm hash)
    {
        return canonicalXml.opkkvjpq(hash);
    }
}
