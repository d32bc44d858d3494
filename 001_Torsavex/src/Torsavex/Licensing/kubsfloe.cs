namespace Torsavex.Licensing
{
    /// <summary>
    /// Defines a license verifier.
    /// </summary>
    internal sealed class kubsfloe
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="kubsfloe" /> class.
        /// </summary>
        public kubsfloe()
        {
        }

        /// <summary>
        /// Verifies the message signature.
        /// </summary>
        /// <param name="publicKey">The Base32-encoded public key.</param>
        /// <param name="message">Signed message.</param>
        /// <param name="signature">The signature.</param>
        /// <returns><c>True</c> if signature is verified, otherwise <c>false</c>.</returns>
        public bool vhopfqih(string publicKey, byte[] message, byte[] signature)
        {
            Base32Encoding encoding = new Base32Encoding();
            byte[] publicKeyBytes = encoding.Decode(publicKey);

            kubsflnx keyParameters = kubsflny.afdpyenc(publicKeyBytes);
            kubsflva publicKeyParameters = new kubsflva(keyParameters.wklkqvfu.lyhochrq(publicKeyBytes), keyParameters.wklkqvfv);
            kubsflul signer = new kubsflul();
            signer.tnvjyxvr(false, publicKeyParameters);

            kubsflvp digest = new kubsflvp();
            digest.qxvoridd(message, 0, message.Length);

            byte[] hash = new byte[20];
            digest.sebwjipm(hash, 0);

            return signer.tnvjyxvt(hash, new kubsflri(encoding.Decode(keyParameters.wklkqvfw)), new kubsflri(signature));
        }
    }
}
