using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Small helpers of the licence readers.
    /// </summary>
    internal static class efcrdmct
    {
        /// <summary>
        /// True if the text is null or empty.
        /// </summary>
        public static bool uqpgoenj(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The strong-name public key of the type's assembly, or null if it has none.
        /// </summary>
        public static byte[] uqpgoenp(Type type)
        {
            byte[] publicKey = type.Assembly.GetName().GetPublicKey();
            return publicKey == null || publicKey.Length == 0 ? null : publicKey;
        }
    }
}
