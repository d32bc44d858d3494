/*
 * Turns a byte range into text by splitting each byte into two bit groups and mapping each group
 * to a character in the static Alphabet table, so the output has a fixed number of characters per
 * input byte.
 */
namespace Torsavex.Licensing
{
    internal sealed class ByteTextEncoder
    {
        
        private static readonly char[] Alphabet;
        
        private ByteTextEncoder()
        {
        }
        
        /// <summary>
        /// Encodes the whole array, from the pooled start offset up to data.Length.
        /// </summary>
        internal static string Encode(byte[] data)
        {
            return Encode(data, (uint)ConstantPool.Get(1), (uint)data.Length);
        }
        
        /// <summary>
        /// Returns null for null data. Otherwise the char buffer is sized as (end - start) times a
        /// pooled multiplier, and start must not exceed end, because the uint subtraction would
        /// wrap.
        /// </summary>
        internal static string Encode(byte[] data, uint start, uint end)
        {
            string result = null;
            if (data != null)
            {
                var chars = new char[(int)(end - start) * ConstantPool.Get(3)];
                uint index = start;
                uint j = (uint)ConstantPool.Get(1);
                while (index < end)
                {
                    // The first character index is the bits kept by one pooled mask, shifted down
                    // by a pooled amount. The second comes from a second mask, and j advances
                    // after each write.
                    uint num = (uint)((data[index] & ConstantPool.Get(27)) >> ConstantPool.Get(7));
                    chars[j] = Alphabet[num];
                    j += (uint)ConstantPool.Get(0);
                    num = (uint)(data[index] & ConstantPool.Get(28));
                    chars[j] = Alphabet[num];
                    j += (uint)ConstantPool.Get(0);
                    index += (uint)ConstantPool.Get(0);
                }
                result = new string(chars);
            }
            return result;
        }
    }
}
