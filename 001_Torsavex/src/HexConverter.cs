/// <summary>
/// Turns a byte range into an uppercase hex string with two characters per byte, high nibble first,
/// using a lookup table. The private constructor leaves only the static methods usable.
/// </summary>
internal sealed class HexConverter
{
  private static readonly char[] HexDigits = new char[16]
  {
    '0',
    '1',
    '2',
    '3',
    '4',
    '5',
    '6',
    '7',
    '8',
    '9',
    'A',
    'B',
    'C',
    'D',
    'E',
    'F'
  };

  private HexConverter()
  {
  }

  /// <summary>
  /// This overload reads data.Length before the null check below, so a null array throws here
  /// instead of returning null.
  /// </summary>
  internal static string ToHex(byte[] data) => HexConverter.ToHex(data, 0U, (uint) data.Length);

  /// <summary>
  /// start is inclusive and end exclusive, and start equal to end gives an empty string.
  /// </summary>
  internal static string ToHex(byte[] data, uint start, uint end)
  {
    if (data == null)
      return null;
    char[] chArray = new char[(int) (end - start) * 2];
    uint position = 0;
    for (uint index = start; index < end; ++index)
    {
      // Masking with 240 and shifting by 4 takes the high nibble; 0xA0 gives index 10, 'A', then
      // the low nibble gives '0'.
      chArray[position++] = HexConverter.HexDigits[(data[index] & 240) >> 4];
      chArray[position++] = HexConverter.HexDigits[data[index] & 15];
    }
    return new string(chArray);
  }
}
