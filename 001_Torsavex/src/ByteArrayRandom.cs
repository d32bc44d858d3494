using System;
using System.IO;

/// <summary>
/// A random source that returns bytes from a fixed buffer.
/// </summary>
internal sealed class ByteArrayRandom : RandomBase {
  /// <summary>
  /// Stores the bytes to return.
  /// </summary>
  private byte[] data;

  /// <summary>
  /// Stores the current read position.
  /// </summary>
  private int position;

  private ByteArrayRandom(byte[] data) {
    this.data = data;
  }

  /// <summary>
  /// Creates a random source from the concatenation of the specified arrays.
  /// </summary>
  /// <param name="arrays">The arrays to concatenate.</param>
  /// <returns>The new random source.</returns>
  public static ByteArrayRandom Concatenate(params byte[][] arrays) {
    MemoryStream stream = new MemoryStream();
    for (int i = 0; i < arrays.Length; i++) {
      try {
        byte[] array = arrays[i];
        stream.Write(array, 0, array.Length);
      } catch (IOException) {
        throw new ArgumentException(StringLookup.GetString(string.Empty, 61648));
      }
    }
    return new ByteArrayRandom(stream.ToArray());
  }

  public override void NextBytes(byte[] buf) {
    Array.Copy(this.data, this.position, buf, 0, buf.Length);
    this.position += buf.Length;
  }

  public override void NextBytes(byte[] buf, int off, int len) {
    Array.Copy(this.data, this.position, buf, off, len);
    this.position += len;
  }
}
