/*
 * Serves a fixed byte sequence as a sequential byte source. Combine joins the input arrays in
 * order into one buffer, and each NextBytes call copies the next unread bytes and advances a
 * shared cursor.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed class kubsfloh : kubsfltk
    {
        byte[] data;
        /// <summary>
        /// Index of the next unread byte; it only grows, so bytes are never handed out twice.
        /// </summary>
        int position;

        kubsfloh(byte[] bytes)
        {
            data = bytes;
        }

        public static kubsfloh Combine(params byte[][] byteArrays)
        {
            var stream = new MemoryStream();
            int i = 0;

            while (i != byteArrays.Length)
            {
                var b = byteArrays[i];

                try
                {
                    stream.Write(b, 0, b.Length);
                }
                catch (IOException)
                {
                    throw new ArgumentException(kubsflzz.faodgjsb("Cannot create initialization vector.", 61743));
                }

                i++;
            }

            return new kubsfloh(stream.ToArray());
        }

        public override void NextBytes(byte[] buffer)
        {
            // Copies from the cursor. Asking for more bytes than remain makes Array.Copy throw
            // before the cursor moves. Example: after Combine of a 4-byte and a 12-byte array, two
            // 8-byte requests return bytes 0–7 and then 8–15.
            Array.Copy(data, position, buffer, 0, buffer.Length);
            position += buffer.Length;
        }

        public override void NextBytes(byte[] buffer, int offset, int count)
        {
            Array.Copy(data, position, buffer, offset, count);
            position += count;
        }
    }
}
