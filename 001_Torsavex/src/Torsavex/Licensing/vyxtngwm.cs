/*
 * Stream helpers built on Stream.Read: read everything into an array, fill a buffer as far as the
 * stream allows, and copy one stream into another. None of them closes or flushes the streams they
 * use.
 */
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>A collection of static utility helper methods for streams.</summary>
    internal sealed class vyxtngwm
    {
        private vyxtngwm()
        {
        }

        /// <summary>
        /// Reads aInput to its end, so a stream that never ends never returns.
        /// </summary>
        public static byte[] vyvjqvjy(Stream aInput)
        {
            MemoryStream buffer = new MemoryStream();
            vyvjqvkb(aInput, buffer);
            return buffer.ToArray();
        }

        public static int vyvjqvjz(System.IO.Stream aInput, byte[] aBuffer)
        {
            return vyvjqvka(aInput, aBuffer, 0, aBuffer.Length);
        }

        /// <summary>
        /// A single Read may return fewer bytes than asked, so this loops until aCount bytes arrive
        /// or Read returns 0; a shorter result means the stream ended.
        /// </summary>
        public static int vyvjqvka(System.IO.Stream aInput, byte[] aBuffer, int aOffset, int aCount)
        {
            int iTotal = 0;
            while (iTotal < aCount)
            {
                int iRead = aInput.Read(aBuffer, aOffset + iTotal, aCount - iTotal);
                if (iRead < 1)
                    break;
                iTotal += iRead;
            }
            return iTotal;
        }

        public static void vyvjqvkb(System.IO.Stream aInput, System.IO.Stream aOutput)
        {
            // Copies in 512-byte chunks until Read returns 0; aOutput is not flushed here.
            byte[] iBuffer = new byte[512];
            int iTotalRead;
            while ((iTotalRead = aInput.Read(iBuffer, 0, iBuffer.Length)) > 0)
            {
                aOutput.Write(iBuffer, 0, iTotalRead);
            }
        }
    }
}
