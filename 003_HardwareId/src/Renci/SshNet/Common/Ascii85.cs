using System;
using System.IO;
using System.Text;

namespace Renci.SshNet.Common
{
    /// <summary>
    /// CodeSpace for Ascii85 encoding.
    /// </summary>
    internal sealed class Ascii85 : ISystemCodeSpace
    {
        private static readonly uint[] Pow85 = new uint[] { 52200625u, 614125u, 7225u, 85u, 1u };

        /// <summary>
        /// Determines whether the specified string is valid according to the code space.
        /// </summary>
        /// <param name="code">The string to validate.</param>
        /// <returns>
        /// 	<c>true</c> if the string valid according to the code space; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="code" /> is <c>null</c>.</exception>
        public static bool IsValid(string code)
        {
            if (code == null)
                throw new ArgumentNullException("code");

            for (int i = 0; i < code.Length; i++)
            {
                if (!IsValidChar(code[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Encodes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The encoded data.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="data" /> is null.</exception>
        public string Encode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var builder = new StringBuilder(data.Length * 5 / 4);
            int count = 0;
            uint tuple = 0;

            foreach (byte b in data)
            {
                tuple |= (uint)b << (24 - count * 8);
                count++;
                if (count != 4)
                    continue;

                if (tuple == 0)
                    builder.Append('z');
                else
                    EncodeBlock(builder, tuple, 0);

                count = 0;
                tuple = 0;
            }

            if (count > 0)
                EncodeBlock(builder, tuple, 4 - count);

            return builder.ToString();
        }

        /// <summary>
        /// Decodes a specified array of characters.
        /// </summary>
        /// <param name="code">The array of characters to decode.</param>
        /// <returns>A decoded <see cref="Byte"/> array.</returns>
        /// <exception cref="FormatException"><paramref name="code"/> is not a valid Ascii85 string.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="code" /> is <c>null</c>.</exception>
        public byte[] Decode(string code)
        {
            if (code == null)
                throw new ArgumentNullException("code");

            using (var stream = new MemoryStream(code.Length * 4 / 5))
            {
                int count = 0;
                uint tuple = 0;

                foreach (char c in code)
                {
                    if (c == 'z' && count == 0)
                    {
                        DecodeBlock(stream, tuple, 0);
                        continue;
                    }

                    if (c < '!' || c > 'u')
                        throw new FormatException("Character out of range.");

                    try
                    {
                        checked { tuple += (uint)(Pow85[count] * (c - 33)); }
                    }
                    catch (OverflowException ex)
                    {
                        throw new FormatException("Invalid char found.", ex);
                    }

                    count++;
                    if (count == 5)
                    {
                        DecodeBlock(stream, tuple, 0);
                        count = 0;
                        tuple = 0;
                    }
                }

                if (count == 1)
                    throw new FormatException("The last block must contain at least two characters.");

                if (count > 1)
                {
                    for (int i = count; i < 5; i++)
                    {
                        try
                        {
                            checked { tuple += 84u * Pow85[i]; }
                        }
                        catch (OverflowException ex)
                        {
                            throw new FormatException("Invalid final block.", ex);
                        }
                    }
                    DecodeBlock(stream, tuple, 5 - count);
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Determines whether the specified character is valid according to the code space.
        /// </summary>
        /// <param name="code">The specified character to validate.</param>
        /// <returns>
        ///     <c>true</c> if the specified character is valid according to the code space; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid(char code)
        {
            return IsValidChar(code);
        }

        private static bool IsValidChar(char character)
        {
            return character >= '!' && character <= 'u' || character == 'z';
        }

        private static void EncodeBlock(StringBuilder builder, uint tuple, int padding)
        {
            char[] chars = new char[5];
            for (int i = 4; i >= 0; i--)
            {
                chars[i] = (char)(tuple % 85u + 33u);
                tuple /= 85u;
            }

            if (padding != 0)
                Array.Resize(ref chars, 5 - padding);

            builder.Append(chars);
        }

        private static void DecodeBlock(Stream stream, uint tuple, int padding)
        {
            stream.WriteByte((byte)(tuple >> 24));
            if (padding == 3)
                return;
            stream.WriteByte((byte)(tuple >> 16 & 255u));
            if (padding == 2)
                return;
            stream.WriteByte((byte)(tuple >> 8 & 255u));
            if (padding == 1)
                return;
            stream.WriteByte((byte)(tuple & 255u));
        }
    }
}
