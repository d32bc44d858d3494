/*
 * Writes struct values into a fixed block of unmanaged memory treated as a ring, starting at a
 * position taken modulo the capacity.
 */
using System;

internal sealed class RingBufferWriter
{
	private readonly unsafe byte* buffer;

	private readonly long capacity;

	internal unsafe RingBufferWriter(IntPtr address, long capacity)
	{
		buffer = (byte*)address.ToPointer();
		this.capacity = capacity;
	}

	internal long Capacity => capacity;

	internal unsafe void Write<T>(T value, long position) where T : struct
	{
		WriteBytes((byte*)System.Runtime.CompilerServices.Unsafe.AsPointer(ref value), System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)), position);
	}

	private unsafe void WriteBytes(byte* source, long length, long position)
	{
		if (length == 0L)
		{
			return;
		}
		WrapPosition(ref position);
		// Bytes that would run past the end continue at the start: with capacity 100, position 98
		// and a 4-byte value, 2 bytes land at 98 and 2 at 0.
		long num = System.Math.Min(Capacity - position, length);
		System.Buffer.MemoryCopy(source, (void*)((nint)buffer + (nint)position), num, num);
		long num2 = length - num;
		if (num2 > 0)
		{
			System.Buffer.MemoryCopy((void*)((nint)source + (nint)num), buffer, num2, num2);
		}
	}

	internal void WrapPosition(ref long position)
	{
		position = position % Capacity;
	}
}
