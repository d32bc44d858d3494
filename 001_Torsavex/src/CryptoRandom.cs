using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Security;


/// <summary>
///   A random number generator that draws its numbers from
///   an underlying random source.
/// </summary>
internal sealed class CryptoRandom : Random
{
  #region Internal locals

  /// <summary>
  ///   Holds the underlying random source for the RNG.
  /// </summary>
  private readonly SecureRandom _source;

  /// <summary>
  ///   The buffer for the number that will be returned.
  /// </summary>
  private readonly byte[] _buffer;

  #endregion

  #region Default constructor

  /// <summary>
  ///   Default constructor.
  /// </summary>
  public CryptoRandom()
  {
    _source = new SecureRandom();
    _buffer = new byte[4];
  }

  #endregion

  #region Next methods

  /// <summary>
  ///   Returns a nonnegative random number.
  /// </summary>
  public override int Next()
  {
    _source.NextBytes(_buffer);
    // Masking the sign bit keeps the result in 0 to int.MaxValue, so two raw values map to each
    // result.
    return BitConverter.ToInt32(_buffer, 0) & 0x7fffffff;
  }

  /// <summary>
  ///   Returns a nonnegative random number less than the specified maximum.
  /// </summary>
  public override int Next(int maxValue)
  {
    if (maxValue < 0)
    {
      throw new ArgumentOutOfRangeException(@"maxValue");
    }
    return Next(0, maxValue);
  }

  /// <summary>
  ///   Returns a random number within a specified range.
  /// </summary>
  public override int Next(int minValue, int maxValue)
  {
    if (minValue > maxValue)
    {
      throw new ArgumentOutOfRangeException(@"minValue");
    }
    if (minValue == maxValue)
    {
      return minValue;
    }
    // Computed in long because maxValue minus minValue can exceed int range, for example from
    // int.MinValue to int.MaxValue.
    var range = (long)maxValue-minValue;
    while (true)
    {
      _source.NextBytes(_buffer);
      var ensureLongType = System.BitConverter.ToUInt32(_buffer, 0);
      const long max = 1 + (long)uint.MaxValue;
      // Raw values at or above max minus remainder are redrawn so each result is equally likely;
      // for range 3, remainder is 1 and only 4294967295 is redrawn.
      var remainder = max % range;
      if (ensureLongType < max - remainder)
      {
        return (int)(minValue + (ensureLongType % range));
      }
    }
  }

  /// <summary>
  ///   Returns a random Double number between 0.0 and 1.0.
  /// </summary>
  public override double NextDouble()
  {
    _source.NextBytes(_buffer);
    // Dividing by 2^32 rather than uint.MaxValue keeps the result below 1.0.
    return BitConverter.ToUInt32(_buffer, 0) / (1.0 + uint.MaxValue);
  }

  #endregion

  #region Public methods

  /// <summary>
  ///   Populates the byte array with random bytes.
  /// </summary>
  /// <param name="buffer">The buffer to populate.</param>
  public override void NextBytes(byte[] buffer)
  {
    if (buffer == null)
    {
      throw new ArgumentNullException(@"buffer");
    }
    _source.NextBytes(buffer);
  }

  #endregion
}
