/*
 * Static helpers for byte arrays: equality by reference or contents, a content hash, and a shallow
 * clone. All of them treat null explicitly.
 */
namespace Torsavex.Licensing.core.math
{
    /// <remarks>
    /// Helper methods for byte arrays.
    /// </remarks>
    internal sealed class Arrays
    {
        private Arrays() { }

        public static bool AreEqual(byte[] a, byte[] b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;

            return HaveSameContents(a, b);
        }
        private static bool HaveSameContents(byte[] a, byte[] b)
        {
            // Lengths are compared first, then bytes from the last index down, stopping at the
            // first mismatch.
            var index = a.Length;
            if (index != b.Length)
                return false;
            while (index != 0)
            {
                --index;
                if (a[index] != b[index])
                    return false;
            }
            return true;
        }

        public static int GetArrayHashCode(byte[] data)
        {
            if (data == null)
            {
                return 0;
            }
            else
            {
                var index = data.Length;
                // The seed is length+1, so an empty array hashes to 1, not null's 0. For {1}:
                // hash=2, then 2*257=514, then 514^1=515.
                var hash = index + 1;
                while (--index >= 0)
                {
                    hash *= 257;
                    hash ^= data[index];
                }
                return hash;
            }
        }

        public static byte[] CloneArray(byte[] data)
        {
            // A null input returns null.
            return data == null ? null : (byte[])data.Clone();
        }
    }
}
