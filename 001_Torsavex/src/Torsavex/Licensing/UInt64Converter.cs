/*
 * Produces ulong values from a ulong or a byte array plus a start index by forwarding both to
 * kqbemosj.uivysoxr. Unboxing the reply throws unless it is a boxed ulong.
 */
namespace Torsavex.Licensing
{
    internal static class UInt64Converter
    {
        public static ulong ReadUInt64(ulong value, int startIndex)
        {
            var args = new object[] { value, startIndex };
            return (ulong)kqbemosj.uivysoxr(3361074, null, null, args);
        }

        public static ulong ToUInt64(byte[] value, int startIndex)
        {
            var args = new object[] { value, startIndex };
            return (ulong)kqbemosj.uivysoxr(3360780, null, null, args);
        }
    }
}
