/// <summary>
/// Both Hash overloads pass their input and bit count to CallDispatcher under separate keys and
/// cast the returned object to ulong.
/// </summary>
internal static class HashUtil {
  public static ulong Hash(ulong value, int bits) { return (ulong)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE251", new object[] { value, bits }); }

  public static ulong Hash(byte[] data, int bits) { return (ulong)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE252", new object[] { data, bits }); }
}
