/*
 * Stores files in .NET isolated storage. It prefers the assembly's per-user store and falls back
 * to the machine store when the user store cannot be obtained. Every operation takes file names
 * relative to the chosen store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

internal sealed class IsolatedFileStorage : cjfovxrv, IDisposable
{
	private readonly IsolatedStorageFile store;

	private IsolatedFileStorage(IsolatedStorageFile store)
	{
		this.store = store;
	}

	public static cjfovxrv Open()
	{
		try
		{
			return new IsolatedFileStorage(IsolatedStorageFile.GetUserStoreForAssembly());
		}
		catch (Exception)
		{
			// Any exception from the user store leads to this fallback. An exception thrown here
			// propagates to the caller.
			return new IsolatedFileStorage(IsolatedStorageFile.GetMachineStoreForAssembly());
		}
	}

	public bool xdsdpxyt(string fileName)
	{
		return this.store.FileExists(fileName);
	}

	public void xdsdpxyu(string fileName)
	{
		this.store.DeleteFile(fileName);
	}

	public Stream xdsdpxyv(string fileName, FileMode mode, FileAccess access, FileShare share)
	{
		return new IsolatedStorageFileStream(fileName, mode, access, share, this.store);
	}

	public void Dispose()
	{
		this.store.Dispose();
	}
}
