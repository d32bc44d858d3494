/*
 * Validate passes a URL string and two byte arrays, in that order, together with this instance, to
 * lmsfghnk.obehuwzq, and unboxes the result to bool; a null result throws NullReferenceException
 * and a non-bool result throws InvalidCastException.
 */
using System.Xml.Serialization;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Management;

namespace Torsavex.Licensing
{
    internal sealed class lmsfggyj
    {
        public bool Validate(string validateKeyUrl, byte[] objectProvider, byte[] encryptedObjectProvider)
        {
            return (bool)lmsfghnk.obehuwzq(4023535, null, this,
                new object[] { validateKeyUrl, objectProvider, encryptedObjectProvider });
        }
    }
}
