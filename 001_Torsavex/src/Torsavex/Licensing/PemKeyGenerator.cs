using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Encodes a key as a PEM object.
    /// </summary>
    internal sealed class PemKeyGenerator : wohvulva
    {
        private wohvulwt _key;

        /// <summary>
        /// Instantiate from this class using a key object.
        /// </summary>
        /// <param name="privateKey">The key to encode.</param>
        public PemKeyGenerator(wohvulwt privateKey)
        {
            _key = privateKey;
        }

        /// <summary>
        /// Turns the key object into a PEM object.
        /// </summary>
        /// <returns>A PEM object holding the key type and the encoded key.</returns>
        public wohvuluz Generate()
        {
            string type;
            byte[] objects;

            if (_key.dslnmmgs)
            {
                objects = EncodePrivateKey(_key, out var keyType);
                type = keyType + wohvumdg.wwilrnpc("", 63690);
            }
            else
            {
                type = wohvumdg.wwilrnpc("", 63371);
                objects = wohvulup.sweemymc(_key).gnkhsvia();
            }

            return new wohvuluz(type, objects);
        }

        private byte[] EncodePrivateKey(wohvulwt privateKey, out string type)
        {
            var key = wohvulvj.ncepuwhx(privateKey);
            var oid = key.scqygrlm.eplsoebf;

            if (oid.Equals(wohvumcu.wsexutkg))
            {
                type = wohvumdg.wwilrnpc("霍鑱絓捗歝彮㙖䙔扇獰楧淽漠档敤畯瑝灥樠牴癡國漠浥湫㐫",57848);
            }
            else if (oid.Equals(wohvumcz.vsivfowi) || oid.Equals(wohvumci.fivdlbxc))
            {
                type = wohvumdg.wwilrnpc("羍錚繡",62711);
            }
            else
            {
                throw new ArgumentException(wohvumdg.wwilrnpc("欍潏湴捒瑮慬灢獂心慇獪湹数木敨獯汢整",57441) + privateKey.GetType().FullName);
            }

            return key.scqygrln.gnkhsvhy();
        }
    }
}
