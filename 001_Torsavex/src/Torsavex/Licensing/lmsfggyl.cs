/*
 * Pairs an lmsfggyc with a new lmsfghfl instance and offers signing, data-context, encryption and
 * validation operations. Each operation packs its arguments, in parameter order, into an object
 * array and passes them with this instance to lmsfghnk.obehuwzq, then casts the result to the
 * declared return type. CreateDataContext and OpenDataContext yield an lmsfggyk, which is the type
 * CreateSignature accepts.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Management;

namespace Torsavex.Licensing
{
    internal sealed class lmsfggyl
    {
        /// <summary>
        /// Created in the constructor for each instance, never supplied by the caller.
        /// </summary>
        private lmsfghfl random;
        private lmsfggyc signature;

        /// <summary>
        /// signature is stored without a null check, so null is accepted here.
        /// </summary>
        public lmsfggyl(lmsfggyc signature)
        {
            this.random = new lmsfghfl();

            this.signature = signature;
        }

        #region Properties

        public lmsfggyc Signature
        {
            get { return (lmsfggyc)lmsfghnk.obehuwzq(4023690, null, this, null); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes an lmsfggyk, such as one returned by CreateDataContext or OpenDataContext, and
        /// returns the cast byte array.
        /// </summary>
        public byte[] CreateSignature(lmsfggyk dataContext)
        {
            return (byte[])lmsfghnk.obehuwzq(4024399, null, this,
                new object[] { dataContext });
        }

        public lmsfggyk OpenDataContext(byte[] publicKey)
        {
            return (lmsfggyk)lmsfghnk.obehuwzq(4026127, null, this,
                new object[] { publicKey });
        }

        public lmsfggyk CreateDataContext()
        {
            return (lmsfggyk)lmsfghnk.obehuwzq(4025838, null, this, null);
        }

        public byte[] Encrypt(string name, byte[] bytes)
        {
            return (byte[])lmsfghnk.obehuwzq(4002285, null, this,
                new object[] { name, bytes });
        }

        /// <summary>
        /// The signature parameter shadows the field, so the byte array is what gets passed on; the
        /// bool unboxing throws on a null result.
        /// </summary>
        public bool Validate(string name, byte[] signature, byte[] content)
        {
            return (bool)lmsfghnk.obehuwzq(4003098, null, this,
                new object[] { name, signature, content });
        }

        #endregion

    }
}
