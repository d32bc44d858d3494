/*
 * A pass-through read stream that copies every byte it returns into a second stream, so what a
 * consumer reads is also recorded in target.
 */
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>A stream read that writes the bytes read to another stream.</summary>
    internal sealed class vyxtngwn : vyxtngwk
    {
        private readonly Stream source;
        private readonly Stream target;

        /// <summary>
        /// Closes both streams, source first, then marks this stream closed through the base.
        /// </summary>
        public override void Close()
        {
            vyxtngwi.sboofnrw(source);
            vyxtngwi.sboofnrw(target);

            base.Close();
        }

        /// <summary>
        /// Overrides the byte-by-byte base Read, so bulk reads go straight to source; only the
        /// bytes actually read are written to target, and nothing on end of stream.
        /// </summary>
        public override int Read(byte[] aBuffer, int aOffset, int aCount)
        {
            int iTotal = source.Read(aBuffer, aOffset, aCount);
            if (iTotal > 0)
            {
                target.Write(aBuffer, aOffset, iTotal);
            }
            return iTotal;
        }

        public override int ReadByte()
        {
            int b = source.ReadByte();
            if (b >= 0)
            {
                target.WriteByte((byte)b);
            }
            return b;
        }
    }
}
