/*
 * Concrete lmsfggyc whose key lmsfghei takes the extra lmsfghna.obehuwyw(17) argument, like the
 * curve values in lmsfggye, before lmsfghdp.nmudmmpl turns it into the key array. algorithm and
 * the lmsfghgv context come from a single lmsfghlq.tsajsgko result, and mechanism is a string. The
 * properties return values obtained from lmsfghnk.obehuwzq, not the fields.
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
    internal sealed class lmsfggyh : lmsfggyc
    {
        private byte[] rsaKeyValue;
        private lmsfghek algorithm;
        private lmsfghgv context;
        private string mechanism;

        public lmsfggyh()
        {
            this.rsaKeyValue = lmsfghdp.nmudmmpl(new lmsfghei(lmsfghmz.obehuwys(15217), lmsfghna.obehuwyw(17)));

            {
                // One tsajsgko call feeds both fields, so algorithm is the same object passed
                // first to the context.
                var parameters = lmsfghlq.tsajsgko(lmsfghmz.obehuwys(1822));
                this.algorithm=parameters.vcmgtxtq;
                this.context=new  lmsfghgv(parameters.vcmgtxtq, parameters.vcmgtxtr, parameters.vcmgtxts, parameters.vcmgtxtt);
            }

            this.mechanism = lmsfghmz.obehuwys(1422);
        }

        /// <summary>
        /// Each accessor uses its own id; the returned object must match the cast type or
        /// InvalidCastException is thrown.
        /// </summary>
        public ECDsaKeySize Size => (ECDsaKeySize)lmsfghnk.obehuwzq(4081504, null, this, null);

        public byte[] RSAKeyValue => (byte[])lmsfghnk.obehuwzq(4080650, null, this, null);

        public lmsfghek Algorithm => (lmsfghek)lmsfghnk.obehuwzq(4080943, null, this, null);

        public lmsfghgv Context => (lmsfghgv)lmsfghnk.obehuwzq(4081100, null, this, null);

        public string Mechanism => (string)lmsfghnk.obehuwzq(4081756, null, this, null);
    }
}
