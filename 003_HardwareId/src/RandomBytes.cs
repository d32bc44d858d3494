/*
 * Fills byte arrays of the requested length from one shared cryptographic generator, never
 * producing zero bytes.
 */
using System.Security.Cryptography;

internal static class RandomBytes
{
    private static RandomNumberGenerator rng = RandomNumberGenerator.Create();

    public static byte[] Generate(int length)
    {
        byte[] bytes = new byte[length];
        rng.GetNonZeroBytes(bytes);
        return bytes;
    }
}
