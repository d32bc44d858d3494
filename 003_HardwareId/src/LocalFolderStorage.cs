/*
 * Stores files in a plain directory. That directory is BaseDirectoryOverride when it is set;
 * otherwise it is a nested "file" folder inside a "file" folder under local application data, or
 * under the temp path. The constructor creates the directory, and each operation combines the file
 * name with it.
 */
using System;
using System.IO;

internal sealed class LocalFolderStorage : cjfovxrv, IDisposable
{
	/// <summary>
	/// Read once in each constructor call, so it must be set before an instance is created to take
	/// effect.
	/// </summary>
	internal static string BaseDirectoryOverride;

	private readonly string baseDirectory;

	public LocalFolderStorage()
	{
		string text = LocalFolderStorage.BaseDirectoryOverride;
		if (text == null)
		{
			text = LocalFolderStorage.GetDefaultDirectory();
		}
		this.baseDirectory = text;
		Directory.CreateDirectory(this.baseDirectory);
	}

	private static string GetDefaultDirectory()
	{
		string text = null;
		try
		{
			// GetFolderPath can return an empty string when the folder is not available. That case
			// and any exception both fall through to the temp path.
			text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		}
		catch (Exception)
		{
		}
		if (string.IsNullOrEmpty(text))
		{
			text = Path.GetTempPath();
		}
		return Path.Combine(Path.Combine(text, "file"), "file");
	}

	public bool xdsdpxyt(string fileName)
	{
		return File.Exists(Path.Combine(this.baseDirectory, fileName));
	}

	public void xdsdpxyu(string fileName)
	{
		File.Delete(Path.Combine(this.baseDirectory, fileName));
	}

	public Stream xdsdpxyv(string fileName, FileMode mode, FileAccess access, FileShare share)
	{
		return new FileStream(Path.Combine(this.baseDirectory, fileName), mode, access, share);
	}

	/// <summary>
	/// Holds no resources of its own; callers own the streams returned by xdsdpxyv.
	/// </summary>
	public void Dispose()
	{
	}
}
