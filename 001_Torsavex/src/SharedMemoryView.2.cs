/*
 * Maps shared memory and exposes a raw pointer into it. On Windows it uses NamedSharedMemory and
 * elsewhere FileBackedSharedMemory. It then creates a view accessor on the mapping and obtains
 * Pointer through AcquirePointer. Dispose hands its work to tpiafpag.dxjhsevk.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class SharedMemoryView : IDisposable
{
	private readonly tpiafoqb memory;

	private readonly MemoryMappedViewAccessor accessor;

	private readonly IntPtr pointer;

	public IntPtr Pointer => pointer;

	internal SharedMemoryView(SharedMemoryOptions options)
	{
		tpiafoqb created = ((!RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) ? ((tpiafoqb)new FileBackedSharedMemory(options)) : new NamedSharedMemory(options));
		memory = created;
		// Cleanup is nested: a failure in AcquirePointer disposes the accessor, and any failure in
		// either step disposes the memory before the exception is rethrown.
		try
		{
			accessor = memory.xuyrkbdz.CreateViewAccessor((long)tpiafozw.dxjhseuq(1), (long)tpiafozw.dxjhseuq(1), (MemoryMappedFileAccess)tpiafozw.dxjhseuq(1));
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
			memory.Dispose();
			throw;
		}
	}

	public void Dispose()
	{
		tpiafpag.dxjhsevk(6680608, (MethodBase)null, this, (object[])null);
	}

	private IntPtr AcquirePointer()
	{
		return (IntPtr)tpiafpag.dxjhsevk(6681173, (MethodBase)null, this, (object[])null);
	}
}
