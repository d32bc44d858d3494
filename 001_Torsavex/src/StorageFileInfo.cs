/*
 * Immutable record of a stored file's name, folder and size. The two-argument constructor sets the
 * folder to the system temporary path.
 */
using System.IO;

internal sealed class StorageFileInfo
{
	private readonly string name
	;

	private readonly string folder
	;

	private readonly long size;

	public StorageFileInfo(string name, long size)
		: this(name, Path.GetTempPath(), size)
	{
	}

	public StorageFileInfo(string name, string folder, long size)
	{
		this.name = name;
		this.folder = folder;
		this.size = size;
	}

	public string Name => name;

	public string Folder => folder;

	public long Size => size;
}
