/*
 * Concrete lmsfggyc whose constructor sets four fields once: a key byte array from
 * lmsfghdp.nmudmmpl, a mechanism string, an lmsfghem built from three lmsfghei values, and an
 * lmsfghgv context that joins that algorithm with a point and a fourth lmsfghei. The five
 * read-only properties do not return those fields directly; each one forwards this instance to
 * lmsfghnk.obehuwzq under its own id and casts the result.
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
    internal sealed class lmsfggye : lmsfggyc
    {
        private byte[] rsaKeyValue;
        private lmsfghek algorithm;
        private lmsfghgv context;
        private string mechanism;

        public lmsfggye()
        {
            // The key value is built from a single-argument lmsfghei, unlike the four values
            // below, which also take lmsfghna.obehuwyw(17).
            this.rsaKeyValue = lmsfghdp.nmudmmpl(new lmsfghei(lmsfghmz.obehuwys(3817)));

            this.mechanism = lmsfghmz.obehuwys(15327);

            {
                lmsfghei fieldPrime = new lmsfghei(lmsfghmz.obehuwys(15248), lmsfghna.obehuwyw(17));
                lmsfghei coefficientA = new lmsfghei(lmsfghmz.obehuwys(1915), lmsfghna.obehuwyw(17));
                lmsfghei coefficientB = new lmsfghei(lmsfghmz.obehuwys(1440), lmsfghna.obehuwyw(17));
                lmsfghei order = new lmsfghei(lmsfghmz.obehuwys(15287), lmsfghna.obehuwyw(17));
                // algorithm must exist before basePoint, because the point comes from
                // algorithm.dwnphvdy applied to the result of lmsfghed.cgxjscim; context then
                // needs both of them plus order.
                this.algorithm = new lmsfghem(fieldPrime, coefficientA, coefficientB);
                lmsfgher basePoint = this.algorithm.dwnphvdy(lmsfghed.cgxjscim(lmsfghmz.obehuwys(3739)));
                this.context = new lmsfghgv(this.algorithm, basePoint, order);
            }
        }

        /// <summary>
        /// Size has no backing field; its value comes only from obehuwzq and the cast to
        /// ECDsaKeySize.
        /// </summary>
        public ECDsaKeySize Size => (ECDsaKeySize)lmsfghnk.obehuwzq(4086337, null, this, null);

        public byte[] RSAKeyValue => (byte[])lmsfghnk.obehuwzq(4086635, null, this, null);

        public lmsfghek Algorithm => (lmsfghek)lmsfghnk.obehuwzq(4085811, null, this, null);

        public lmsfghgv Context => (lmsfghgv)lmsfghnk.obehuwzq(4085978, null, this, null);

        public string Mechanism => (string)lmsfghnk.obehuwzq(4086242, null, this, null);
    }
}
