/*
 * Turns bytes into text with two characters per byte, taken from HexDigits with the high nibble
 * first; the one-argument overload covers the whole array through the range overload.
 */
namespace Torsavex.Licensing
{
	/// <summary>
	/// Converts bytes to hex.
	/// </summary>
	internal sealed class HexEncoding
	{
		#region Static Fields
		private static readonly char[] HexDigits;
		#endregion

		#region Instance Constructors
		private HexEncoding()
		{
		}
		#endregion

		#region Static Methods
			internal static string ToHex(byte[] data)
		{
            string z = null;

            z = HexEncoding.ToHex(data, 0, (uint)data.Length);

            return z;
		}

		/// <summary>
		/// end is exclusive and must not exceed data.Length, and null data returns null. Example:
		/// for byte 0xA7, (0xA7 &amp; 0xF0) &gt;&gt; 4 = 10 and 0xA7 &amp; 0x0F = 7, so
		/// HexDigits[10] and then HexDigits[7] are written.
		/// </summary>
		internal static string ToHex(byte[] data, uint start, uint end)
		{
            string z = null;
            if (null != data) {

                // The buffer holds two characters per byte in the range; for example, start 1 and
                // end 4 give six characters.
                var hex = new char[(end - start) * 2];
                var c = 0U;
                var i = (uint)0;

                while (start < end)
                {
                    c = (uint)((data[start] & 0xF0) >> 4);
                    hex[i++] = HexDigits[c];

                    c = (uint)(data[start] & 0x0F);
                    hex[i++] = HexDigits[c];
                    
                    start++;
				}

				z = new string(hex);
			}

            return z;
		}
		#endregion
	}
}
