/*
 * Supplies pre-set bytes in place of random ones: From joins the given byte arrays into one
 * buffer, and each NextBytes call hands out the next unread slice of it. A shared cursor moves
 * forward with every call, so no byte is handed out twice.
 */
using System;
using System.IO;
using Org.BouncyCastle.Security;

namespace qqdebwp
{
    sealed class FixedSecureRandom : SecureRandom
    {
        private byte[] bytes;
        /// <summary>
        /// Read cursor into bytes. It only moves forward, so the buffer is used once, in order.
        /// </summary>
        private int offset;

        private FixedSecureRandom(byte[] source)
        {
            bytes = source;
        }

        public static FixedSecureRandom From(params byte[][] components)
        {
            int i = 0;
            MemoryStream data = new System.IO.MemoryStream();

            for (; i != components.Length; i++)
            {
                try
                {
                    byte[] component = components[i];
                    data.Write(component, 0, component.Length);
                }
                catch (IOException)
                {
                    throw new ArgumentException(qqdebwev.pgnfnahx("", 61347));
                }
            }

            return new FixedSecureRandom(data.ToArray());
        }

        public override void NextBytes(byte[] buffer)
        {
            // Asking for more than remains past offset makes Array.Copy throw rather than wrap
            // around: with 40 stored bytes and offset 32, a 16-byte request fails.
            Array.Copy(bytes, offset, buffer, 0, buffer.Length);
            offset += buffer.Length;
        }

        public override void NextBytes(byte[] buffer, int start, int length)
        {
            Array.Copy(bytes, offset, buffer, start, length);
            offset += length;
        }
    }
}
