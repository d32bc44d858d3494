/*
 * Memory mapping backed by a file. The constructor builds a folder path from options.Directory,
 * calls tpiafoop.ymkkvjoj on it, and appends options.Name with a fixed suffix. It then opens a
 * FileStream on that path and maps it at options.Capacity, exposing the mapping as xuyrkbdz.
 * Dispose, Release, CleanUp and FileExists each hand their work to tpiafpag.dxjhsevk with their
 * own numeric identifier.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed class FileBackedSharedMemory : tpiafoqb, IDisposable
{
	private readonly string filePath;

	private readonly MemoryMappedFile mappedFile;

	public MemoryMappedFile xuyrkbdz => mappedFile;

	internal FileBackedSharedMemory(SharedMemoryOptions options)
	{
		filePath = Path.Combine(options.Directory, tpiafozv.dxjhseum(23910));
		tpiafoop.ymkkvjoj(filePath);
		filePath = Path.Combine(filePath, options.Name + tpiafozv.dxjhseum(23895));
		// The result of FileExists only changes the FileMode value passed to FileStream; the
		// access, share and buffer arguments are the same in both branches.
		bool exists = FileExists(filePath);
		FileStream stream;
		if (exists)
		{
			stream = new FileStream(filePath, (FileMode)tpiafozw.dxjhseuq(0), (FileAccess)tpiafozw.dxjhseuq(0), (FileShare)tpiafozw.dxjhseuq(13), tpiafozw.dxjhseuq(14));
		}
		else
		{
			stream = new FileStream(filePath, (FileMode)tpiafozw.dxjhseuq(3), (FileAccess)tpiafozw.dxjhseuq(0), (FileShare)tpiafozw.dxjhseuq(13), tpiafozw.dxjhseuq(14));
		}
		// If mapping fails, the stream is disposed and the original exception is rethrown. If
		// disposing also throws, CleanUp runs first and the original exception is still the one
		// rethrown.
		try
		{
			mappedFile = MemoryMappedFile.CreateFromFile(stream, (string)null, options.Capacity, (MemoryMappedFileAccess)tpiafozw.dxjhseuq(1), (HandleInheritability)tpiafozw.dxjhseuq(1), tpiafozw.dxjhseuq(1) != 0);
		}
		catch
		{
			try
			{
				stream.Dispose();
			}
			catch
			{
				CleanUp();
			}
			throw;
		}
	}

	/// <summary>
	/// The finalizer passes Release a flag computed from tpiafozw.dxjhseuq(1).
	/// </summary>
	~FileBackedSharedMemory()
	{
		Release(tpiafozw.dxjhseuq(1) != 0);
	}

	public void Dispose()
	{
		tpiafpag.dxjhsevk(6681735, (MethodBase)null, this, (object[])null);
	}

	private void Release(bool disposing)
	{
		object[] inputs = new object[1] { disposing };
		tpiafpag.dxjhsevk(6682293, (MethodBase)null, this, inputs);
	}

	private void CleanUp()
	{
		tpiafpag.dxjhsevk(6682209, (MethodBase)null, this, (object[])null);
	}

	private static bool FileExists(string path)
	{
		object[] inputs = new object[1] { path };
		return (bool)tpiafpag.dxjhsevk(6680992, (MethodBase)null, (object)null, inputs);
	}
}
