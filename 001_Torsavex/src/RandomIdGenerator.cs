/*
 * Produces random bytes and GUIDs from a 32-bit seed kept in each instance, with two 64-bit state
 * words per instance and two shared static ones. The seed comes either from the caller or from the
 * system cryptographic random generator, and all byte, GUID and mixing work is passed to
 * CallDispatcher.
 */
using System;
using System.Management;
using System.Security.Cryptography;

internal sealed class RandomIdGenerator {
  private static ulong sharedState1;
  private static ulong sharedState2;
  private uint seed;
  private ulong state1;
  private ulong state2;

  public byte[] RandomBytes {
    get { return (byte[])CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE24B", new object[] { this }); }
  }

  /// <summary>
  ///   Initializes the generator with a random seed.
  /// </summary>
  public RandomIdGenerator ()
  {
    RandomNumberGenerator random = RandomNumberGenerator.Create ();

    byte[] buffer = new byte[ResourceLookup3.GetInt(8)];
    random.GetBytes ( buffer );

    // ToInt32 reads four bytes from the given index and throws if fewer remain. The unchecked cast
    // keeps the bits, so -1 becomes 4294967295.
    seed = (uint)BitConverter.ToInt32 ( buffer, ResourceLookup3.GetInt(0));
  }

  /// <summary>
  ///   Initializes the generator with the given seed.
  /// </summary>
  public RandomIdGenerator ( int seed )
  {
    // A negative seed keeps its bit pattern, so -1 is stored as 4294967295.
    this.seed = (uint)seed;
  }

  public byte[] FillBytes ( byte[] buffer, int offset, int count ) { return (byte[])CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE24C", new object[] { this, buffer, offset, count }); }

  /// <summary>
  ///   Generates a new randomized GUID.
  /// </summary>
  public System.Guid NewGuid() { return (System.Guid)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE24D", new object[] { this }); }

  private void FillBuffer(byte[] buffer, int offset, int count) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE24E", new object[] { this, buffer, offset, count }); }

  private static ulong Mix(ulong value) { return (ulong)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE24F", new object[] { value }); }

  static RandomIdGenerator() {
    CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE250", new object[] { });
  }
}
