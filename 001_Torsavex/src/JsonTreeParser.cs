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

/// <summary>
/// Provides a parser that allows properties, arrays and dictionaries.
/// </summary>
internal sealed class JsonTreeParser : gaohjeom
{
    private gaohjeqf input;

    /// <summary>Initializes a new instance of the JsonTreeParser class.</summary>
    public JsonTreeParser(gaohjeqf input)
    {
        this.input = input;
    }

    /// <summary>
    /// Parses the document and returns an object tree representing the JSON document.
    /// </summary>
    /// <returns>An object tree representing the JSON document.</returns>
    public gaohjeol Parse() => (gaohjeol)gaohjexx.ioqrfqgq(4328062U, (MethodBase)null, (object)this, (object[])null);

    /// <summary>
    /// The text out value travels in slot 1 of the argument array and is copied back after the
    /// call.
    /// </summary>
    private byte[] GetBytes(gaohjeqf value, out string text)
    {
      text = (string)null;
      object[] objArray = new object[2]
      {
        (object) value,
        (object) text
      };
      object obj = gaohjexx.ioqrfqgq(4327779U, (MethodBase)null, (object)this, objArray);
      text = (string)objArray[1];
      return obj != null ? (byte[])obj : (byte[])null;
    }
}
