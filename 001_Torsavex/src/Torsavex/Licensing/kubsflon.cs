/*
 * Produces a kubsflsr that pairs a format label with public-key bytes for a kubsfltl provider. If
 * provider.vnncugvc is false, it uses a fixed label and the bytes from kubsflsh.axghyvvb.
 * Otherwise it reads the key through kubsfltb.afsyhatm and picks the label from the key's
 * algorithm OID.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class kubsflon : kubsflss
    {
        readonly kubsfltl provider;

        public kubsflon(kubsfltl provider)
        {
            this.provider = provider;
        }

        public kubsflsr hbrvcnsd()
        {
            if (!provider.vnncugvc)
            {
                return new kubsflsr(kubsflzz.faodgjsb("_unknown_public_key", 58737),
                    kubsflsh.axghyvvb(provider).kpxjpkuw());
            }

            var keyBytes = GetPublicKeyBytes(provider, out var format);
            return new kubsflsr(format + kubsflzz.faodgjsb("", 57820), keyBytes);
        }

        byte[] GetPublicKeyBytes(kubsfltl provider, out string format)
        {
            var publicKey = kubsfltb.afsyhatm(provider);
            var oid = publicKey.snjahvbf.qaofucif;

            // One OID selects the "X.509 SubjectPublicKeyInfo" label, and either of two others
            // selects the "0x04 || x || y" label. Any other OID throws ArgumentException naming
            // the provider's runtime type.
            if (oid.Equals(kubsflzn.bvqtovpz))
            {
                format = kubsflzz.faodgjsb("X.509 SubjectPublicKeyInfo", 62270);
            }
            else if (oid.Equals(kubsflzs.klhqulga) || oid.Equals(kubsflzb.agwmgkuv))
            {
                format = kubsflzz.faodgjsb("0x04 || x || y", 58488);
            }
            else
            {
                throw new ArgumentException(kubsflzz.faodgjsb("Unsupported certificate key type = ", 63447) + provider.GetType().FullName);
            }

            // The bytes come from snjahvbg whichever label was chosen, so the label only describes
            // them.
            return publicKey.snjahvbg.kpxjpkuu();
        }
    }
}
