/*
 * Creates curve definitions from a key size, raw key bytes or encoded curve bytes. Each factory
 * wraps its single argument in an object array, calls tpiafpag.dxjhsevk with its own selector and
 * no instance, and casts the result to tpiafolq.
 */
using Torsavex.Licensing;

internal static class CurveFactory
{
    public static tpiafolq FromKeySize(ECDsaKeySize keySize)
    {
        object[] args = new object[]
        {
            keySize
        };
        // A result of any other type makes this cast throw InvalidCastException.
        return (tpiafolq)tpiafpag.dxjhsevk(6512801, null, null, args);
    }

    public static tpiafolq FromKeyData(byte[] data)
    {
        object[] args = new object[]
        {
            data
        };
        return (tpiafolq)tpiafpag.dxjhsevk(6467252, null, null, args);
    }

    public static tpiafolq FromCurveData(byte[] data)
    {
        object[] args = new object[]
        {
            data
        };
        return (tpiafolq)tpiafpag.dxjhsevk(6466474, null, null, args);
    }
}
