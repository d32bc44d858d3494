/*
 * File storage over an isolated store for the assembly. Create tries the user store and, on any
 * exception, falls back to the machine store. File operations are dispatched through
 * iovmordu.rlynaavs, and Dispose releases the store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

internal sealed class IsolatedFileStorage : IFileStorage, IDisposable
{
	private readonly IsolatedStorageFile store;

	/// <summary>
	/// Private, so instances come only from Create.
	/// </summary>
	private IsolatedFileStorage(IsolatedStorageFile store)
	{
		this.store = store;
	}

	public static IFileStorage Create()
	{
		try
		{
			return new IsolatedFileStorage(IsolatedStorageFile.GetUserStoreForAssembly());
		}
		catch (Exception)
		{
			// If the machine store also fails, the exception propagates, and StorageFactory.Create
			// catches it.
			return new IsolatedFileStorage(IsolatedStorageFile.GetMachineStoreForAssembly());
		}
	}

	public bool FileExists(string name)
	{
		return (bool) iovmordu.rlynaavs(5146688
			, null, this, new object[] { name });
	}

	public void DeleteFile(string name)
	{
		iovmordu.rlynaavs(5146976, null,
			this, new object[] { name });
	}

	public Stream OpenFile(string name, FileMode mode, FileAccess access, FileShare share)
	{
		return (Stream) iovmordu.rlynaavs(5147263
			, null,
			this
			, new object[] { name, mode, access, share });
	}

	public void Dispose()
	{
		store.Dispose();
	}
}
