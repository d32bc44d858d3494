/*
 * Immutable settings for a memory mapping: a name, a directory for any backing file, and a
 * capacity in bytes.
 */
using System.IO;

internal sealed class MappedFileOptions
{
	private readonly string name;

	private readonly string directoryPath;

	private readonly long capacity;

	/// <summary>
	/// Uses the system temp path as the directory.
	/// </summary>
	public MappedFileOptions(string name, long capacity) : this(name, Path.GetTempPath(), capacity)
	{
	}

	/// <summary>
	/// Values are stored unchecked, so a null name or directory, or a capacity of zero or less, is
	/// passed on unchanged to whatever builds the mapping.
	/// </summary>
	public MappedFileOptions(string name, string directoryPath, long capacity)
	{
		this.name = name;
		this.directoryPath = directoryPath;
		this.capacity = capacity;
	}

	public string Name
	{
		get
		{
			return this.name;
		}
	}

	public string DirectoryPath
	{
		get
		{
			return this.directoryPath;
		}
	}

	public long Capacity
	{
		get
		{
			return this.capacity;
		}
	}
}
