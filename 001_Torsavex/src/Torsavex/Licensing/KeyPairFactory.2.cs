/*
 * Static entry points that produce an xigutlua from an ECDsaKeySize or from a byte array. Each
 * packs its one argument into an object array and forwards it to xigutmjg.qxuvogwr with a distinct
 * integer and no instance.
 */
namespace Torsavex.Licensing
{
    internal static class KeyPairFactory
    {
        public static xigutlua Create(ECDsaKeySize keySize)
        {
            object[] arguments = new object[] { keySize };
            return (xigutlua)
                xigutmjg.qxuvogwr(5508416, null, null, arguments);
        }
        public static xigutlua FromBytes(byte[] data)
        {
            object[] arguments = new object[] { data };
            return (xigutlua)
                xigutmjg.qxuvogwr(5509780, null, null, arguments);
        }
        /// <summary>
        /// Takes the same parameter type as FromBytes, and only the integer passed onward differs.
        /// </summary>
        public static xigutlua FromEncodedBytes(byte[] data)
        {
            object[] arguments = new object[] { data };
            return (xigutlua)
                xigutmjg.qxuvogwr(5509352, null, null, arguments);
        }
    }
}
