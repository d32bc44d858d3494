/*
 * Each static method puts its one argument into an object array, passes it to cwycbbcq.gaeqycgm
 * with its own numeric selector and no instance, and casts the result to cwycbanj.
 */
namespace Torsavex.Licensing.Core
{
    internal static class CurveFactory
    {
        public static cwycbanj Create(ECDsaKeySize keySize)
        {
            return (cwycbanj)cwycbbcq.gaeqycgm(8036284, null, null, new object[] { keySize });
        }

        public static cwycbanj CreateFromData(byte[] data)
        {
            return (cwycbanj)cwycbbcq.gaeqycgm(8028752, null, null, new object[] { data });
        }

        public static cwycbanj CreateFromKeyData(byte[] data)
        {
            return (cwycbanj)cwycbbcq.gaeqycgm(8029188, null, null, new object[] { data });
        }
    }
}
