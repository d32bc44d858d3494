/*
 * Maps a whole region read-write and exposes a raw pointer to its start. On Windows it uses a
 * named mapping; elsewhere it uses a file-backed one, because .NET supports named maps only on
 * Windows. If the accessor or the pointer fails, everything built so far is disposed and the
 * exception is rethrown.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

internal sealed class SharedMemoryView : IDisposable
{
	private readonly cjfovxrn mappedFile;

	private readonly MemoryMappedViewAccessor accessor;

	private readonly IntPtr pointer;

	internal SharedMemoryView(MappedFileOptions options)
	{
		if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
		{
			this.mappedFile = new NamedMappedFile(options);
		}
		else
		{
			this.mappedFile = new FileBackedMappedFile(options);
		}
		try
		{
			// An offset of 0 and a size of 0 give a view from the start to the end of the mapping,
			// which is its full capacity.
			this.accessor = this.mappedFile.tsqyodru.CreateViewAccessor(0L, 0L, MemoryMappedFileAccess.ReadWrite);
			try
			{
				this.pointer = this.AcquirePointer();
			}
			catch
			{
				this.accessor.Dispose();
				throw;
			}
		}
		catch
		{
			this.mappedFile.Dispose();
			throw;
		}
	}

	public IntPtr Pointer
	{
		get
		{
			return this.pointer;
		}
	}

	/// <summary>
	/// The pointer taken in AcquirePointer is released before the accessor is flushed and disposed.
	/// The mapping goes last because the accessor depends on it.
	/// </summary>
	public void Dispose()
	{
		this.accessor.SafeMemoryMappedViewHandle.ReleasePointer();
		this.accessor.Flush();
		this.accessor.Dispose();
		this.mappedFile.Dispose();
	}

	private unsafe IntPtr AcquirePointer()
	{
		byte* ptr = null;
		this.accessor.SafeMemoryMappedViewHandle.AcquirePointer(ref ptr);
		if (ptr == null)
		{
			throw new InvalidOperationException("file");
		}
		return new IntPtr((void*)ptr);
	}
}
