using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

/// <summary>Provides a JSON parser that deserializes to CLR types.</summary>
internal sealed class JsonObjectParser : gaohjeon
{
    /// <summary>
    /// The reader is passed to the base class, which keeps it for reading.
    /// </summary>
    public JsonObjectParser(TextReader reader)
      : base(reader)
    {
    }

    /// <summary>
    /// Parses the text document and returns an object instance represented by the JSON document.
    /// </summary>
    /// <returns>A CLR object instance represented by the JSON document.</returns>
    public object Parse() => (object) gaohjexx.ioqrfqgq(4337540U, (MethodBase) null, (object) this, (object[]) null);

    /// <summary>
    /// Objects and arrays each get their own converter. Scalar values go through ConvertValue.
    /// </summary>
    private gaohjeqf ConvertObject(gaohjeol node)
    {
        object obj = gaohjexx.ioqrfqgq(4336732U, (MethodBase)null, (object)this, new object[1]
        {
            (object) node
        });
        return obj != null ? (gaohjeqf)obj : (gaohjeqf)null;
    }

    private gaohjeqf ConvertArray(gaohjeol node)
    {
        object obj = gaohjexx.ioqrfqgq(4336973U, (MethodBase)null, (object)this, new object[1]
        {
            (object) node
        });
        return obj != null ? (gaohjeqf)obj : (gaohjeqf)null;
    }

    /// <summary>
    /// This call resolves the handle against the runtime type of the instance rather than a fixed
    /// type.
    /// </summary>
    private object ConvertValue(gaohjeol node) => (object) gaohjexx.ioqrfqgq(4339535U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, ((object)this).GetType().TypeHandle), (object) this, new object[1]
    {
        (object) node
    });
}
