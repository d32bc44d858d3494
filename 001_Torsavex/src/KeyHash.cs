/*
 * Keeps a 32-bit state, seeded either from System.Random or from a caller's value, plus two 64-bit
 * fields that start at zero. Compute, Update, Bytes, ToGuid and Fold all run through
 * cwycbbcq.gaeqycgm, with this instance or with none.
 */
using System;
#pragma warning disable CS1591
#nullable disable
internal sealed class KeyHash
{
  private uint state;
  private ulong high;
  private ulong low;

  public byte[] Bytes
  {
    get
    {
      return (byte[]) cwycbbcq.gaeqycgm(8009513, null, this, null);
    }
  }

  public KeyHash()
  {
    Random random = new Random();
    // Both the array length and the read offset come from cwycbbcg.gaeqycfs. BitConverter.ToInt32
    // needs four bytes starting at that offset or it throws ArgumentException.
    byte[] seed = new byte[cwycbbcg.gaeqycfs(7)];
    random.NextBytes(seed);
    this.state = (uint) BitConverter.ToInt32(seed, cwycbbcg.gaeqycfs(1));
  }

  /// <summary>
  /// In the default unchecked context the int is reinterpreted bit for bit, so a seed of -1 gives
  /// state 0xFFFFFFFF.
  /// </summary>
  public KeyHash(int seed) => this.state = (uint) seed;

  public byte[] Compute(byte[] data, int start, int end)
  {
    object[] args = new object[] { data, start, end };
    return (byte[]) cwycbbcq.gaeqycgm(8010008, null, this, args);
  }

  public Guid ToGuid()
  {
    return (Guid) cwycbbcq.gaeqycgm(8010254, null, this, null);
  }

  private void Update(byte[] data, int start, int end)
  {
    object[] args = new object[] { data, start, end };
    cwycbbcq.gaeqycgm(8004446, null, this, args);
  }

  private static ulong Fold(ulong value)
  {
    object[] args = new object[] { value };
    return (ulong) cwycbbcq.gaeqycgm(8004837, null, null, args);
  }

  /// <summary>
  /// Static field initializers run in textual order, before the class's statics are first used.
  /// </summary>
  private static ulong firstShift = (ulong) cwycbbcg.gaeqycft(2);
  private static ulong secondShift = (ulong) cwycbbcg.gaeqycft(3);
}
