/*
 * Concrete lmsfggyc that builds its state from strings: a key byte array through
 * lmsfghdp.nmudmmpl, a parameter set through lmsfghlq.tsajsgko, and a mechanism string. The
 * parameter set supplies the algorithm field and all four context arguments, so the context's
 * first argument is the same vcmgtxtq object as algorithm. The properties forward to
 * lmsfghnk.obehuwzq rather than returning the fields.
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
    internal sealed class lmsfggyf : lmsfggyc
    {
        private byte[] rsaKeyValue;
        private lmsfghek algorithm;
        private lmsfghgv context;
        private string mechanism;

        public lmsfggyf()
        {
            this.rsaKeyValue = lmsfghdp.nmudmmpl(new lmsfghei(lmsfghmz.obehuwys(4089)));

            {
                // tsajsgko runs once and its result is reused, so algorithm and context come from
                // one parameter set.
                var parameters = lmsfghlq.tsajsgko(lmsfghmz.obehuwys(3596));
                this.algorithm=parameters.vcmgtxtq;
                this.context=new  lmsfghgv(parameters.vcmgtxtq, parameters.vcmgtxtr, parameters.vcmgtxts, parameters.vcmgtxtt);
            }

            this.mechanism = lmsfghmz.obehuwys(3651);
        }

        /// <summary>
        /// Like the other accessors, Size is produced by obehuwzq from this instance under its own
        /// id.
        /// </summary>
        public ECDsaKeySize Size => (ECDsaKeySize)lmsfghnk.obehuwzq(4087424, null, this, null);

        public byte[] RSAKeyValue => (byte[])lmsfghnk.obehuwzq(4087717, null, this, null);

        public lmsfghek Algorithm => (lmsfghek)lmsfghnk.obehuwzq(4086860, null, this, null);

        public lmsfghgv Context => (lmsfghgv)lmsfghnk.obehuwzq(4087057, null, this, null);

        public string Mechanism => (string)lmsfghnk.obehuwzq(4080177, null, this, null);
    }
}
