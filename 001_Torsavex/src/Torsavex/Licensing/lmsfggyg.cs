/*
 * Same construction pattern as lmsfggyf with different source strings: the key array comes from
 * lmsfghdp.nmudmmpl, algorithm and the lmsfghgv context come from one lmsfghlq.tsajsgko result,
 * and mechanism is set last. All five properties forward this instance to lmsfghnk.obehuwzq with
 * distinct ids and cast whatever it returns.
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
    internal sealed class lmsfggyg : lmsfggyc
    {
        private byte[] rsaKeyValue;
        private lmsfghek algorithm;
        private lmsfghgv context;
        private string mechanism;

        public lmsfggyg()
        {
            this.rsaKeyValue = lmsfghdp.nmudmmpl(new lmsfghei(lmsfghmz.obehuwys(1993)));

            {
                // Reusing one parameter set keeps algorithm identical to the context's first
                // argument.
                var parameters = lmsfghlq.tsajsgko(lmsfghmz.obehuwys(965));
                this.algorithm=parameters.vcmgtxtq;
                this.context=new lmsfghgv(parameters.vcmgtxtq, parameters.vcmgtxtr, parameters.vcmgtxts, parameters.vcmgtxtt);
            }

            this.mechanism = lmsfghmz.obehuwys(14853);
        }

        /// <summary>
        /// The cast to ECDsaKeySize applies to whatever obehuwzq returns; no field is read here.
        /// </summary>
        public ECDsaKeySize Size => (ECDsaKeySize)lmsfghnk.obehuwzq(4080428, null, this, null);

        public byte[] RSAKeyValue => (byte[])lmsfghnk.obehuwzq(4080634, null, this, null);

        public lmsfghek Algorithm => (lmsfghek)lmsfghnk.obehuwzq(4079773, null, this, null);

        public lmsfghgv Context => (lmsfghgv)lmsfghnk.obehuwzq(4080039, null, this, null);

        public string Mechanism => (string)lmsfghnk.obehuwzq(4081220, null, this, null);
    }
}
