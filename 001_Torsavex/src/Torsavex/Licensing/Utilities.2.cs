/*
 * Static helpers for keys, signatures and hashes: encoding and comparing signatures, turning a key
 * string into an int, a hash or a formatted string, and deriving a hardware hash from an
 * ISystemInformation and a HardwareComponents selection. Every member forwards its arguments to
 * MSRStorage.Property with no instance. The static constructor makes one such call before any
 * member is first used.
 */
using System.Reflection;

namespace Torsavex.Licensing
{
    internal static class Utilities
    {
        /// <summary>
        /// Both key fields are static readonly, so they can only be assigned during type
        /// initialisation.
        /// </summary>
        private static readonly string PublicKey;

        private static readonly int[] PrivateKey;

        public static string EncodeSignature(int signaturePublicKey, byte[] signaturePrivateKey,
            byte[] signature)
        {
            var a = new object[] {signaturePublicKey, signaturePrivateKey, signature};
            return (string)MSRStorage.Property(4528766, null, null, a);
        }

        public static int ToInt(string publicKey)
        {
            var a = new object[] {publicKey};
            return (int)MSRStorage.Property(4528625, null, null, a);
        }

        public static byte[] ComputeHash(string publicKey)
        {
            var a = new object[] {publicKey};
            return (byte[])MSRStorage.Property(4530036, null, null, a);
        }

        public static bool CompareBytesToBytes(string publicKey, byte[] privateKeyBytes, byte[] signature)
        {
            var a = new object[] {publicKey, privateKeyBytes, signature};
            return (bool)MSRStorage.Property(4497897, null, null, a);
        }

        public static string ToString(string publicKey, int value)
        {
            var a = new object[] { publicKey, value };
            return (string)MSRStorage.Property(4467683, null, null, a);
        }

        public static byte[] GetHardwareHash(ISystemInformation systemInformation, HardwareComponents components, byte[] key)
        {
            var a = new object[] {systemInformation, components, key};
            // The only helper here that also passes its own MethodBase, resolved against
            // typeof(Utilities) because there is no instance.
            return (byte[])MSRStorage.Property(4485874, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(Utilities).TypeHandle), null, a);
        }

        /// <summary>
        /// These private hashing stages take data together with a key: ComputeHashHelper accepts
        /// several strings at once, while HashBytes and MixBytes each take a single byte array.
        /// </summary>
        private static byte[] ComputeHashHelper(string[] data, byte[] key)
        {
            var a = new object[] {data, key};
            return (byte[])MSRStorage.Property(4467848, null, null, a);
        }

        private static byte[] HashBytes(byte[] data, byte[] key)
        {
            var a = new object[] {data, key};
            return (byte[])MSRStorage.Property(4468044, null, null, a);
        }

        private static byte[] MixBytes(byte[] data, byte[] key)
        {
            var a = new object[] {data, key};
            return (byte[])MSRStorage.Property(4469296, null, null, a);
        }

        /// <summary>
        /// Runs once per application domain, before the first access to any member, so this call
        /// comes before every helper call.
        /// </summary>
        static Utilities()
        {
            MSRStorage.Property(4468934, null, null, null);
        }
    }
}
