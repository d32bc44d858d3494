/*
 * Writes bytes into a fixed block of unmanaged memory treated as circular, so writes that run past
 * the end continue at the start.
 */
using System;
using System.Runtime.InteropServices;

internal sealed partial class RingBuffer
{
	private readonly unsafe byte* buffer;

	private readonly long length;

	internal unsafe RingBuffer(IntPtr memory, long length)
	{
		buffer = (byte*)(void*)memory;
		this.length = length;
	}

	internal long Length => length;

	internal void WriteStruct<TType>(TType value, long position) where TType : struct
	{
		int size = Marshal.SizeOf(typeof(TType));
		IntPtr pointer = Marshal.AllocHGlobal(size);
		byte[] bytes = new byte[size];
		try
		{
			// The temporary block is freshly allocated, so there is no old structure to release;
			// the finally frees it even if rkybhnkz throws.
			Marshal.StructureToPtr(value, pointer, fDeleteOld: false);
			Marshal.Copy(pointer, bytes, 0, size);
			rkybhnkz(bytes, position);
		}
		finally
		{
			Marshal.FreeHGlobal(pointer);
		}
	}

	private unsafe void WriteRaw(byte* source, long count, long offset)
	{
		if (count == 0L)
		{
			return;
		}
		WrapPosition(ref offset);
		// With Length 10, offset 23 wraps to 3. For 9 bytes, 7 go to positions 3 to 9 and the
		// remaining 2 to positions 0 and 1.
		long firstPart = Math.Min(Length - offset, count);
		long secondPart = count - firstPart;
		Buffer.MemoryCopy(source, buffer + offset, firstPart, firstPart);
		if (secondPart > 0)
		{
			Buffer.MemoryCopy(source + firstPart, buffer, secondPart, secondPart);
		}
	}

	internal void WrapPosition(ref long position)
	{
		position %= Length;
	}
}
