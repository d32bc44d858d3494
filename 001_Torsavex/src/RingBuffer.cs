/*
 * Writes bytes into a fixed block of unmanaged memory as a ring, wrapping each offset by the
 * capacity. Write turns a struct into a byte array and hands it to nkoiioam. WriteBytes copies raw
 * bytes in up to two pieces: the first fills up to the end of the buffer, and the rest continues
 * from the start.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable CS1591
#nullable disable
internal sealed partial class RingBuffer
{
  private readonly unsafe byte* buffer;
  private readonly long capacity;

  /// <summary>
  /// Only the pointer and size are stored, so the memory must stay valid for as long as this buffer
  /// is used.
  /// </summary>
  internal unsafe RingBuffer(IntPtr memory, long size)
  {
    this.buffer = (byte*) memory.ToPointer();
    this.capacity = size;
  }

  internal long Capacity => this.capacity;

  internal void Write<TStruct>(TStruct value, long offset) where TStruct : struct
  {
    int count = Marshal.SizeOf(typeof (TStruct));
    // The temporary block is freed in finally, even when marshalling or nkoiioam throws.
    IntPtr num = Marshal.AllocHGlobal(count);
    byte[] bytes = new byte[count];
    try
    {
      // Passing false is right here, because the new block holds no earlier structure to release.
      Marshal.StructureToPtr<TStruct>(value, num, false);
      Marshal.Copy(num, bytes, 0, count);
      this.nkoiioam(bytes, offset);
    }
    finally
    {
      Marshal.FreeHGlobal(num);
    }
  }

  private unsafe void WriteBytes(byte* source, long length, long offset)
  {
    if (length == cwycbbcg.gaeqycfs(1))
      return;
    this.Wrap(ref offset);
    // Example: with capacity 100, offset 250 wraps to 50. A length of 70 then gives num1 = min(50,
    // 70) = 50 bytes at positions 50 to 99, and num2 = 20 bytes left over for the start of the
    // buffer.
    long num1 = Math.Min(this.Capacity - offset, length);
    long num2 = length - num1;
    bool flag = num2 > cwycbbcg.gaeqycfs(1);
    Buffer.MemoryCopy((void*) source, (void*) (this.buffer + offset), num1, num1);
    if (!flag)
      return;
    Buffer.MemoryCopy((void*) (source + num1), (void*) this.buffer, num2, num2);
  }

  internal void Wrap(ref long offset)
  {
    // If the capacity is zero, this line throws DivideByZeroException.
    offset %= this.Capacity;
  }
}
