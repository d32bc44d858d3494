using System;

namespace Renci.SshNet.Common
{
    /// <summary>
    /// Converts numbers to and from strings over an arbitrary character set.
    /// </summary>
    internal static class BaseConverter
    {
        /// <summary>
        /// Encodes the specified number with the specified character set.
        /// </summary>
        /// <param name="data">The number.</param>
        /// <param name="charset">The character set.</param>
        /// <returns>The encoded number.</returns>
        public static string BaseConverterEncode(int data, string charset)
        {
            return BaseConverterEncode((ulong)data, charset);
        }

        /// <summary>
        /// Encodes the specified number with the specified character set.
        /// </summary>
        /// <param name="data">The number.</param>
        /// <param name="charset">The character set.</param>
        /// <returns>The encoded number.</returns>
        public static string BaseConverterEncode(ulong data, string charset)
        {
            ulong baseCount = (ulong)charset.Length;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            do
            {
                ulong rem = data % baseCount;
                data = (data - rem) / baseCount;
                builder.Insert(0, charset[(int)rem]);
            } while (data > 0);
            return builder.ToString();
        }

        /// <summary>
        /// Decodes a string written with the specified character set.
        /// </summary>
        /// <param name="from">The string to decode.</param>
        /// <param name="fromCharset">The character set.</param>
        /// <param name="to">The decoded number.</param>
        /// <returns><c>true</c> if the string was decoded; otherwise, <c>false</c>.</returns>
        public static bool BaseConverterDecode(string from, string fromCharset, out int to)
        {
            to = 0;
            ulong to2;
            if (!BaseConverterDecode(from, fromCharset, out to2))
                return false;
            to = (int)to2;
            return true;
        }
        public static bool BaseConverterDecode(string from, string fromCharset, out ulong to)
        {
            ulong bas = (ulong)fromCharset.Length;
            to = 0;
            for (int i = 0; i < from.Length; i++)
            {
                int val = fromCharset.IndexOf(from[i]);
                if (val < 0)
                    return false;
                try
                {
                    checked
                    {
                        to *= bas;
                        to += (uint)val;
                    }
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
