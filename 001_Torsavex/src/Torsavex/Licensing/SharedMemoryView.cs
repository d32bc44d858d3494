/*
 * Maps a block of shared memory and exposes its start as a raw pointer, using a named system
 * mapping on Windows and a file-backed one elsewhere. On failure, the constructor unwinds what it
 * built in reverse order. Dispose releases the pointer, then the view, then the mapping, after
 * which BasePointer must not be used.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
	internal sealed class SharedMemoryView : IDisposable
	{
		private readonly ISharedMemoryMapping map;

		private readonly MemoryMappedViewAccessor accessor;

		private readonly IntPtr pointer;

		internal SharedMemoryView(SharedMemoryOptions options)
		{
			ISharedMemoryMapping mapObj;
			if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				var obj = new FileBackedMemoryMap(options);
				mapObj = obj;
			}
			else
			{
				var obj = new NamedMemoryMap(options);
				mapObj = obj;
			}
			map = mapObj;
			try
			{
				// An offset of 0 and a size of 0 map the whole mapping.
				accessor = map.MappedFile.CreateViewAccessor(0L, 0L, MemoryMappedFileAccess.ReadWrite);
				try
				{
					pointer = AcquirePointer();
				}
				catch
				{
					accessor.Dispose();
					throw;
				}
			}
			catch
			{
				map.Dispose();
				throw;
			}
		}

		public IntPtr BasePointer => pointer;

		public void Dispose()
		{
			accessor.SafeMemoryMappedViewHandle.ReleasePointer();
			accessor.Dispose();
			map.Dispose();
		}

		private IntPtr AcquirePointer()
		{
			unsafe
			{
				byte* ptr = null;
				accessor.SafeMemoryMappedViewHandle.AcquirePointer(ref ptr);
				return (IntPtr)((void*)ptr);
			}
		}
	}
}
