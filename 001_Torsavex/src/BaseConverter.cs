#region Using Directives

using System;

#endregion

/// <summary>
/// Base conversion helper static class.
/// </summary>
internal static class BaseConverter
{
  #region Methods (4)

  /// <summary>
  /// Encode helper.
  /// </summary>
  /// <param name="data">Data.</param>
  /// <param name="salt">Salt.</param>
  /// <returns>Data.</returns>
  public static string Encode(int data, string salt)
  {
    // The int is widened to ulong before encoding, so it uses the same digit alphabet as the ulong
    // overload.
    return Encode((ulong)data, salt);
  }

  /// <summary>
  /// Encode helper.
  /// </summary>
  /// <param name="data">Data.</param>
  /// <param name="salt">Salt.</param>
  /// <returns>Data.</returns>
  public static string Encode(ulong data, string salt)
  {
    // The salt length is the base, and each character's position in the salt is its digit value.
    // For example, with salt "01", 5 encodes as "101".
    var saltLength = (ulong)salt.Length;
    var result = new System.Text.StringBuilder();
    // The loop runs at least once, so zero encodes as the single character salt[0] instead of an
    // empty string.
    do
    {
      var remainder = data % saltLength;
      // Digits come out least significant first, so each one is inserted at the front to keep the
      // most significant digit leftmost.
      result.Insert(0, salt[(int)remainder].ToString());
      // The remainder is subtracted first, so the division is exact.
      data = (data - remainder) / saltLength;
    }
    while (data > 0);
    return result.ToString();
  }

  /// <summary>
  /// Decode helper.
  /// </summary>
  /// <param name="data">Data.</param>
  /// <param name="salt">Salt.</param>
  /// <param name="result">Result.</param>
  /// <returns>Decode success?</returns>
  public static bool TryDecodeInt(
    string data,
    string salt,
    out int result)
  {
    ulong tempResult;
    result = 0;
    if (!TryDecode(data, salt, out tempResult))
    {
      return false;
    }

    result = (int)tempResult;
    return true;
  }

  /// <summary>
  /// Decode helper.
  /// </summary>
  /// <param name="data">Data.</param>
  /// <param name="salt">Salt.</param>
  /// <param name="result">Result.</param>
  /// <returns>Decode success?</returns>
  public static bool TryDecode(
    string data,
    string salt,
    out ulong result)
  {
    var saltLength = (ulong)salt.Length;
    result = 0;
    int charIndex;
    // Empty data decodes to 0 and reports success.
    foreach (var chr in data)
    {
      // IndexOf returns the first match, so a character repeated in the salt always decodes to its
      // first position. Any character not in the salt fails the decode.
      charIndex = salt.IndexOf(chr);
      if (charIndex < 0)
      {
        return false;
      }

      try
      {
        // Checked arithmetic turns a value past ulong.MaxValue into a failed decode instead of a
        // wrapped number.
        result = checked(result * saltLength);
        result = checked(result + (uint)charIndex);
      }
      catch (OverflowException)
      {
        return false;
      }
    }

    return true;
  }

  #endregion Methods
}
