/*
 * Concrete lmsfggyc built like lmsfggyh: a two-argument lmsfghei turned into the key array by
 * lmsfghdp.nmudmmpl, algorithm and an lmsfghgv context taken from one lmsfghlq.tsajsgko result,
 * and a mechanism string. The read-only properties do not touch the fields; they forward this
 * instance to lmsfghnk.obehuwzq and cast the result.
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
    internal sealed class lmsfggyi : lmsfggyc
    {
        private byte[] rsaKeyValue;
        private lmsfghek algorithm;
        private lmsfghgv context;
        private string mechanism;

        public lmsfggyi()
        {
            this.rsaKeyValue = lmsfghdp.nmudmmpl(new lmsfghei(lmsfghmz.obehuwys(14677), lmsfghna.obehuwyw(17)));


            {
                // Four fields of one parameter set become the context arguments, and the first is
                // also stored as algorithm.
                var parameters = lmsfghlq.tsajsgko(lmsfghmz.obehuwys(14703));
                this.algorithm=parameters.vcmgtxtq;
                this.context=new  lmsfghgv(parameters.vcmgtxtq, parameters.vcmgtxtr, parameters.vcmgtxts, parameters.vcmgtxtt);
            }

            this.mechanism = lmsfghmz.obehuwys(14812);
        }

        /// <summary>
        /// Size, like every property here, has no field of its own and depends on obehuwzq's
        /// result.
        /// </summary>
        public ECDsaKeySize Size => (ECDsaKeySize)lmsfghnk.obehuwzq(4082413, null, this, null);

        public byte[] RSAKeyValue => (byte[])lmsfghnk.obehuwzq(4031060, null, this, null);

        public lmsfghek Algorithm => (lmsfghek)lmsfghnk.obehuwzq(4001760, null, this, null);

        public lmsfghgv Context => (lmsfghgv)lmsfghnk.obehuwzq(4010557, null, this, null);

        public string Mechanism => (string)lmsfghnk.obehuwzq(4010698, null, this, null);
    }
}
