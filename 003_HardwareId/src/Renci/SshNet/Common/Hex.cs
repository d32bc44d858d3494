using System;
using System.Text;

namespace Renci.SshNet.Common
{
    /// <summary>
    /// Base16/Hex Implementation
    /// </summary>
    internal sealed class Hex : ISystemCodeSpace
    {
        /// <summary>
        /// Tries to decode the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        ///   <c>true</c> if the specified code is decoded successfully; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryDecode(string code, out byte[] result)
        {
            result = null;

            try
            {
                Hex decoder = new Hex();
                result = decoder.Decode(code);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encodes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The encoded data.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="data" /> is <c>null</c>.</exception>
        public string Encode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            var builder = new StringBuilder(data.Length * 2);
            for (var i = 0; i < data.Length; ++i)
            {
                var b = data[i];
                builder.Append(GetChars((byte)(b >> 4)));    // Four MSB's of 1st byte.
                builder.Append(GetChars((byte)(b & 0xF)));      // Four LSB's of 1st byte.
            }
            return builder.ToString();
        }

        /// <summary>
        /// Decodes the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>The decoded code.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="code"/> is <c>null</c>.</exception>
        public byte[] Decode(string code)
        {
            if (code == null)
                throw new ArgumentNullException(nameof(code));

            var output = new byte[(int)Math.Ceiling((code.Length) / 2.0)];
            code = code.PadLeft(output.Length * 2, '0');

            for (int i = 0; i < code.Length; i += 2)
            {
                var b1 = GetByte(code[i]);
                var b2 = GetByte(code[i + 1]);

                output[i / 2] = (byte)((b1 << 4) | b2);
            }
            return output;
        }

        /// <summary>
        /// Determine whether or not a character is a valid character.
        /// </summary>
        /// <param name="character">The specified character to validate.</param>
        /// <returns>
        ///	<c>true</c> if the specified character is valid according to the code space; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid(char character)
        {
            return IsValidChar(character);
        }

        private static bool IsValidChar(char character)
        {
            return (character >= 'A' && character <= 'F' || character >= '0' && character <= '9' || character >= 'a' && character <= 'f');
        }

        private static char GetChars(byte num)
        {
            if (num < 10)
                return (char)(num + 48);
            return (char)(num + 55);
        }

        // gets the byte value of a hex character
        private static int GetByte(char character)
        {
            switch (character)
            {
                // 0-9
                case (char)0x30:
                case (char)0x31:
                case (char)0x32:
                case (char)0x33:
                case (char)0x34:
                case (char)0x35:
                case (char)0x36:
                case (char)0x37:
                case (char)0x38:
                case (char)0x39:
                    return (byte)character - 48;

                // A-F
                case (char)0x41:
                case (char)0x42:
                case (char)0x43:
                case (char)0x44:
                case (char)0x45:
                case (char)0x46:
                    return (byte)character - 55;

                // a-f
                case (char)0x61:
                case (char)0x62:
                case (char)0x63:
                case (char)0x64:
                case (char)0x65:
                case (char)0x66:
                    return (byte)character - 87;
            }
            throw new ArgumentException("Invalid hex code");
        }
    }
}
