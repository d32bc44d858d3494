/// <summary>
/// Each member boxes its arguments into an object array, passes them to CallDispatcher under its
/// own key, and casts any returned object to the declared type.
/// </summary>
internal static class ByteArrayUtil
{
  public static void CopyBytes(byte[] source, byte[] destination, int offset, int count)
  { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE288", new object[] { source, destination, offset, count }); }

  public static byte[] CreateBuffer(int length) { return (byte[])CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE289", new object[] { length }); }

  public static bool IsEmpty(byte[] data) { return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE28A", new object[] { data }); }
}
