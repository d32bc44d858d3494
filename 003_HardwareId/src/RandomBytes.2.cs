/*
 * Fills new byte arrays of a requested length with cryptographically random non-zero bytes from
 * one shared generator.
 */
using System.Security.Cryptography;

internal static class RandomBytes
{
    public static byte[] Create(int length)
    {
        byte[] array = new byte[length];
        RandomBytes.generator.GetNonZeroBytes(array);
        return array;
    }

    private static RandomNumberGenerator generator = RandomNumberGenerator.Create();
}
