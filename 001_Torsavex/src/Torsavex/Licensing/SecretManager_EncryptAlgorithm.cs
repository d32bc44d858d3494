/*
 * EncryptAlgorithm sets up UTF-8 encoding, a hashing object and a security factory when
 * constructed, and AlgorithmHelper declares two static readonly fields.
 */
namespace Torsavex.Licensing
{
    internal sealed class EncryptAlgorithm
    {
        private readonly System.Text.Encoding _encoding;
        private readonly IHashAlgorithm _hashing;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned elsewhere.
        /// </summary>
        private IEncryptionAlgorithm _encryption;
        private ISecurityFactory _factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptAlgorithm"/> class.
        /// </summary>
        public EncryptAlgorithm()
        {
            _encoding = System.Text.Encoding.UTF8;
            _hashing = new HashAlgorithm();
            _factory = new SecurityFactory();
        }
    }

    internal static class AlgorithmHelper
    {
        private static readonly string base64Chars;
        private static readonly int[] base64ReverseTable;
    }
}
