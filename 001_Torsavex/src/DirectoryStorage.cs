/*
 * File storage rooted in one directory. The constructor takes DefaultDirectory when set, otherwise
 * GetDefaultDirectory, and creates that directory. Existence checks, deletion and opening are
 * dispatched through iovmordu.rlynaavs with a numeric selector, this instance and the arguments.
 */
using System;
using System.IO;

internal sealed class DirectoryStorage : IFileStorage, IDisposable
{
	/// <summary>
	/// Read on each construction, where null means GetDefaultDirectory is used.
	/// </summary>
	internal static string DefaultDirectory;

	private readonly string directory;

	public DirectoryStorage()
	{
		var path = DefaultDirectory;
		if (path == null)
		{
			path = GetDefaultDirectory();
		}
		directory = path;
		Directory.CreateDirectory(directory);
	}

	private static string GetDefaultDirectory()
	{
		return (string) iovmordu.rlynaavs(5145917, null, null, null);
	}

	public bool FileExists(string name)
	{
		return (bool) iovmordu.rlynaavs(5145294, null, this, new object[] { name });
	}

	public void DeleteFile(string name)
	{
		iovmordu.rlynaavs(5146175, null, this, new object[] { name });
	}

	public Stream OpenFile(string name, FileMode mode, FileAccess access, FileShare share)
	{
		return (Stream) iovmordu.rlynaavs(5146403, null, this, new object[] { name, mode, access, share });
	}

	/// <summary>
	/// Dispose has nothing to release here.
	/// </summary>
	public void Dispose()
	{
	}
}
