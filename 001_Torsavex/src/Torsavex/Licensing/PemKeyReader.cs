/*
 * Turns the next object read from PEM text into a key or key pair. ReadObject gets the object from
 * the base class and returns null when there is none. Otherwise it picks a reader by the object's
 * string property yqecdbbv: values that end in one suffix go to ReadKeyPair, and two exact values
 * go to the public-key readers. Any other value causes an IOException. ReadKeyPair strips the
 * suffix to get a header, gathers the object's headers into a dictionary, rejects one header
 * value, and parses the decoded bytes in one of three ways depending on the header. All parse
 * failures except IOException are wrapped in an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Reads keys from PEM text.
    /// </summary>
    internal sealed class PemKeyReader : wohvulvb
    {
        /// <summary>
        /// Instantiate from this class using a text reader.
        /// </summary>
        /// <param name="reader">Reader which points to the PEM text.</param>
        public PemKeyReader(TextReader reader)
        : base(reader)
        {
        }

        /// <summary>
        /// Decodes the key.
        /// </summary>
        /// <returns>Object that contains the result of decoding.</returns>
        public object ReadObject()
        {
            wohvuluz readObject;
            // A null from the base reader means there is nothing left to read, and the caller
            // receives null rather than an exception.
            if ((readObject = cxckgahl()) == null)
            {
                return null;
            }

            // The suffix test comes first, so a value that ends with it goes to ReadKeyPair even
            // if it would also match one of the exact comparisons below.
            if (readObject.yqecdbbv.EndsWith(wohvumdg.wwilrnpc("猍敡扦湥捝靧桤㙓",62298)))
            {
                return ReadKeyPair(readObject);
            }

            if (readObject.yqecdbbv == wohvumdg.wwilrnpc("洍湨呯呔",62163))
            {
                return ReadPublicKey(readObject);
            }

            if (readObject.yqecdbbv == wohvumdg.wwilrnpc("損敶呯呔",60866))
            {
                return ReadRsaPublicKey(readObject);
            }

            throw new IOException(wohvumdg.wwilrnpc("氍癲琯瑯湩䥋摥湥浴摦㕬呀ⴲ",61940) + readObject.yqecdbbv);
        }

        private wohvulwt ReadRsaPublicKey(wohvuluz pemObject)
        {
            // The RSA path builds the key from two fields of the decoded structure. The false
            // passed to wohvulyg matches the false passed when ReadKeyPair builds its public key.
            var outputObject = wohvumcn.hwdediku(wohvulzg.xsxeklun(pemObject.yqecdbbx));

            return new wohvulyg(false, outputObject.gonhxcod, outputObject.gonhxcoe);
        }

        private wohvulwt ReadPublicKey(wohvuluz pemObject)
        {
            return wohvulwq.jjqrnmps(pemObject.yqecdbbx);
        }

        private object ReadKeyPair(wohvuluz objDet)
        {
            // The header is the text before the suffix, with surrounding spaces trimmed. It is
            // compared with fixed strings below, and an empty header selects the third parsing
            // path.
            var header = objDet.yqecdbbv.Substring(0, objDet.yqecdbbv.Length - wohvumdg.wwilrnpc("猍敡扥欠敹嬊≍",63241).Length).Trim();

            var keyBytes = objDet.yqecdbbx;
            System.Collections.IDictionary headers = new Dictionary<object, object>();
            foreach (wohvuluy pemHeader in objDet.yqecdbbw)
            {
                // If a header name appears more than once, the last value wins.
                headers[pemHeader.fdsaueuj] = pemHeader.fdsaueuk;
            }

            // The non-generic IDictionary indexer returns null for a missing key, so an object
            // without this header skips the check instead of throwing.
            if ((string)headers[wohvumdg.wwilrnpc("前娬搘",59525)] == wohvumdg.wwilrnpc("名呈䙐",61192))
            {
                // This is thrown outside the try block, so it reaches the caller unwrapped.
                throw new NotSupportedException(wohvumdg.wwilrnpc("氍癲娯挘汧慥搬灥獲摧猢敲敥潍捲獯汦犊来湡",61893));
            }

            object retObj;
            try
            {
                var pem = (wohvulzl)wohvulzg.xsxeklun(keyBytes);
                wohvulwt publicKey;
                wohvulwt privateKey;

                if (header == wohvumdg.wwilrnpc("損敶扥樠欠",60460))
                {
                    // The decoded structure must report exactly 9 in uqunawpt. Otherwise the
                    // exception is caught below and wrapped.
                    if (pem.uqunawpt != 9)
                    {
                        throw new InvalidOperationException(wohvumdg.wwilrnpc("匍潖嵟晗汩獤敤扂䙓染彮ⴲ䥋摥琢瑰灥",61286));
                    }

                    var rsaPem = new wohvumcw(pem);
                    publicKey = new wohvulyg(false, rsaPem.abcmqxvj, rsaPem.abcmqxvk);
                    privateKey = new wohvulyh(rsaPem.abcmqxvj, rsaPem.abcmqxvk, rsaPem.abcmqxvl, rsaPem.abcmqxvm, rsaPem.abcmqxvn, rsaPem.abcmqxvo, rsaPem.abcmqxvp, rsaPem.abcmqxvq);
                    retObj = new wohvulws(publicKey, privateKey);
                }
                else if (header == wohvumdg.wwilrnpc("損敶扥污欠",58990))
                {
                    var ecPem = new wohvumcr(pem);
                    var algorithmId = new wohvumcj(wohvumci.fivdlbxc, (wohvulzb)ecPem.dyhgerrw());
                    privateKey = wohvulwp.vibaqqxe(new wohvumcv(algorithmId, ecPem.yawuksii()));
                    var publicKeyBits = ecPem.dyhgerrv();

                    // When the structure has no public key bits, the public key is derived from
                    // the private key instead.
                    if (publicKeyBits != null)
                    {
                        publicKey = wohvulwq.jjqrnmpt(new wohvumcl(algorithmId, publicKeyBits.edjbslfm()));
                    }
                    else
                    {
                        publicKey = wohvulyq.hgkaifvd((wohvulya)privateKey);
                    }

                    retObj = new wohvulws(publicKey, privateKey);
                }
                else if (header.Length == 0)
                {
                    // An empty header gives a single key object rather than a public/private pair.
                    retObj = wohvulwp.vibaqqxe(wohvumcv.mosllexh(pem));
                }
                else
                {
                    throw new ArgumentException(wohvumdg.wwilrnpc("手氊瑪汲歁捒欠慬猻吠佘ⴲ䥋摥敇摥扐摹",60189) + header, wohvumdg.wwilrnpc("乍潒ⴲ湁欠悇慐",60188));
                }
            }
            catch (IOException)
            {
                // An IOException is rethrown unchanged, so callers can tell read errors apart from
                // parse errors.
                throw;
            }
            catch (Exception e)
            {
                // Every other failure, including the checks thrown above, becomes an
                // InvalidOperationException whose message holds the header and the full text of
                // the original exception.
                throw new InvalidOperationException(wohvumdg.wwilrnpc("選洊汴楓樠攠捲灹瑩湩假ⴲ㕍佔ⴲ乆漠敶携瑦晹潒ⴲ䑁䕅但囊扄䥄⽄",63410) + header + wohvumdg.wwilrnpc("扂扙湴∠三佔戠",63074) + e.ToString());
            }
            return retObj;
        }
    }
}
