namespace Rlm {
   /// <summary>
   /// Converts binary data to upper-case hexadecimal text
   /// </summary>
   internal sealed class HexConverter {
      private static readonly char[] HexDigits = new char[] {
         '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
      };

      private HexConverter() {
      }

      /// <summary>Converts all bytes of the array to hexadecimal text</summary>
      internal static string ToHex(byte[] data) {
         return ToHex(data, 0u, (uint)data.Length);
      }

      /// <summary>Converts the bytes from start up to, but not including, end to hexadecimal text</summary>
      /// <returns>The hexadecimal text, or null when no data is given</returns>
      internal static string ToHex(byte[] data, uint start, uint end) {
         string result = null;
         if (data != null) {
            char[] chars = new char[(int)(end - start) * 2];
            uint index = 0u;
            for (uint position = start; position < end; position++) {
               uint nibble = (uint)((data[(int)position] & 0xF0) >> 4);
               chars[(int)index++] = HexDigits[(int)nibble];
               nibble = data[(int)position] & 0x0Fu;
               chars[(int)index++] = HexDigits[(int)nibble];
            }
            result = new string(chars);
         }
         return result;
      }
   }
}
