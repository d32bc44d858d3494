using System;

namespace Renci.SshNet.Common
{
    internal interface ISystemCodeSpace
    {
        /// <summary>
        /// Encodes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The encoded data.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="data" /> is null.</exception>
        string Encode(byte[] data);

        /// <summary>
        /// Decodes a specified array of characters.
        /// </summary>
        /// <param name="code">The array of characters to decode.</param>
        /// <returns>A decoded <see cref="Byte"/> array.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="code" /> is <c>null</c>.</exception>
        byte[] Decode(string code);

        /// <summary>
        /// Determines whether the specified character is valid according to the code space.
        /// </summary>
        /// <param name="code">The specified character to validate.</param>
        /// <returns>
        ///	<c>true</c> if the specified character is valid according to the code space; otherwise, <c>false</c>.
        /// </returns>
        bool IsValid(char code);
    }
}
