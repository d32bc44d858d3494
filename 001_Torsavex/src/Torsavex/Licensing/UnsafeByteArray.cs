/*
 * Treats unmanaged memory as a fixed-length ring buffer, where offsets wrap modulo the length and
 * a copy past the end continues at the start. Read marshals a struct to its unmanaged byte layout
 * and hands those bytes to Copy at the given index.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
	internal sealed unsafe partial class UnsafeByteArray
	{
		private readonly byte* m_pMemoryBuffer;

		private readonly long m_lLength;

		internal UnsafeByteArray(IntPtr pMemory, long lLength)
		{
			this.m_pMemoryBuffer = (byte*)pMemory.ToPointer();
			this.m_lLength = lLength;
		}

		internal long Length
		{
			get
			{
				return this.m_lLength;
			}
		}

		internal void Read<T>(T reference, long lByteIndex) where T : struct
		{
			int length = Marshal.SizeOf(typeof(T));
			byte[] array = new byte[length];
			IntPtr intPtr = Marshal.AllocHGlobal(length);
			try
			{
				// fDeleteOld is false because the block was just allocated and holds no earlier
				// structure to release.
				Marshal.StructureToPtr<T>(reference, intPtr, false);
				Marshal.Copy(intPtr, array, 0, length);
				this.Copy(array, lByteIndex);
			}
			finally
			{
				Marshal.FreeHGlobal(intPtr);
			}
		}

		private unsafe void Copy(byte* pSource, long lByteCount, long lDestinationOffset)
		{
			if (lByteCount == 0L)
			{
				return;
			}
			this.GetBufferOffset(ref lDestinationOffset);
			// Example: with Length 10, offset 23 becomes 3, so copying 9 bytes writes 7 bytes at 3
			// to 9 and the remaining 2 at the start.
			long num = Math.Min(this.Length - lDestinationOffset, lByteCount);
			Buffer.MemoryCopy(pSource, this.m_pMemoryBuffer + lDestinationOffset, num, num);
			long remaining = lByteCount - num;
			if (remaining > 0L)
			{
				Buffer.MemoryCopy(pSource + num, this.m_pMemoryBuffer, remaining, remaining);
			}
		}

		internal void GetBufferOffset(ref long lOffset)
		{
			// A zero Length makes this modulo throw DivideByZeroException.
			lOffset = lOffset % this.Length;
		}
	}
}
