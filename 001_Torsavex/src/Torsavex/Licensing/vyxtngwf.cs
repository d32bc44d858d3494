/*
 * Turns an immutable vyxtngyj into a vyxtnheb made of a descriptor object and a byte payload.
 * pyogiuqv picks one of three encodings by the concrete type of its argument and throws for any
 * other type. pyogiuqw packs number values into fixed slots of a byte array for one of those
 * encodings.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwf
    {
        private vyxtngwf()
        {
        }

        public static vyxtnheb pyogiuqv(vyxtngyj aObj)
        {
            if (aObj == null)
                throw new ArgumentNullException("aObj");

            // Mutable objects are refused before any field is read, so a later change to the
            // object cannot alter what was encoded.
            if (aObj.wspjiabm)
                throw new ArgumentException("Must be an immutable object", "aObj");

            if (aObj is vyxtngzw)
            {
                vyxtngzw iSignature = (vyxtngzw)aObj;
                // A vyxtngzw becomes its pair ymbllqax and ymbllqay, encoded with ylgfnchy, under
                // a fixed vyxtnhdz descriptor.
                return new vyxtnheb(new vyxtnhdz(vyxtnhek.toqelrbp, vyxtnhch.pgemxldd), new vyxtnhed(iSignature.ymbllqax, iSignature.ymbllqay).ylgfnchy());
            }
            else if (aObj is vyxtngzr)
            {
                vyxtngzr iKeyDescriptor = (vyxtngzr)aObj;
                // This branch needs anhrorew; when it is null the method throws the
                // NotImplementedException that vyxtngwi.sboofnrp returns.
                if (iKeyDescriptor.anhroreu == "FFC")
                {
                    if (iKeyDescriptor.anhrorew == null)
                        throw vyxtngwi.sboofnrp("Publickey for ECDSA cannot be null");

                    vyxtngxj iKey = iKeyDescriptor.jaumvxvx;
                    vyxtngxa order = iKey.wsrurmsq.tcindxxc();
                    vyxtngxa y = iKey.wsrurmsr.tcindxxc();
                    // Two 32-byte slots: the value of wsrurmsq fills bytes 0 to 31 and wsrurmsr
                    // fills bytes 32 to 63.
                    byte[] yByteArray = new byte[64];
                    pyogiuqw(yByteArray, 0, order);
                    pyogiuqw(yByteArray, 32, y);

                    // The descriptor nests anhrorew, wrapped in a vyxtnheu, inside a vyxtnhdz, and
                    // the 64 raw bytes become the payload.
                    vyxtnheu iKeyName = new vyxtnheu(iKeyDescriptor.anhrorew, vyxtnhep.qrncootx);
                    vyxtnhdz iSequenceObject = new vyxtnhdz(vyxtnhep.qrncootu, iKeyName.ylgfnchy());
                    return new vyxtnheb(iSequenceObject, new vyxtnhck(yByteArray));
                }
                else
                {
                    vyxtnhdq anEncodable;
                    // Without anhrorew, the descriptor holds the four values of anhrorev plus the
                    // result of its hdldgchq; otherwise only anhrorew is used.
                    if (iKeyDescriptor.anhrorew == null)
                    {
                        vyxtngzn dp = iKeyDescriptor.anhrorev;
                        vyxtnhds iParameters = new vyxtnhds(dp.xwbbwyke, dp.xwbbwykf, dp.xwbbwykg, dp.xwbbwykh, dp.hdldgchq());
                        anEncodable = new vyxtnhdq(iParameters);
                    }
                    else
                    {
                        anEncodable = new vyxtnhdq(iKeyDescriptor.anhrorew);
                    }
                    // The payload is jaumvxvx encoded by vyxtnhdu, cast to vyxtnhax and then taken
                    // through qwpqbhfk.
                    vyxtnhax anEncodable2 = (vyxtnhax)new vyxtnhdu(iKeyDescriptor.jaumvxvx).ylgfnchy();
                    return new vyxtnheb(new vyxtnhdz(vyxtnhdy.ldilfxxe, anEncodable.ylgfnchy()), anEncodable2.qwpqbhfk());
                }
            }
            else
                throw new ArgumentException("Unknown type: " + aObj.GetType().FullName);
        }

        /// <summary>
        /// Writes (xnsfwwqz + 7) / 8 bytes starting at offset, taking them from the end of
        /// ittwmbsa's array backwards, so its last byte lands at offset. Example: xnsfwwqz 256
        /// gives 32 bytes and fills one slot; xnsfwwqz 9 gives 2 bytes and leaves the rest of the
        /// slot unchanged.
        /// </summary>
        private static void pyogiuqw(byte[] buf, int offset, vyxtngxa value)
        {
            byte[] bytes = value.ittwmbsa();

            int i = (value.xnsfwwqz + 7) / 8;
            for (int i2 = 0; i2 < i; ++i2)
            {
                buf[offset + i2] = bytes[bytes.Length - 1 - i2];
            }
        }
    }
}
