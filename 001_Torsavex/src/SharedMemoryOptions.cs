/*
 * Read-only name, directory and capacity for a shared memory region. The two-argument constructor
 * sets the directory to Path.GetTempPath().
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class SharedMemoryOptions
{
	private readonly string name;

	private readonly string directory;

	private readonly long capacity;

	public string Name => name;

	public string Directory => directory;

	public long Capacity => capacity;

	public SharedMemoryOptions(string name, long capacity)
		: this(name, Path.GetTempPath(), capacity)
	{
	}

	/// <summary>
	/// No argument is checked, so a null name or directory, or any capacity, is stored as given.
	/// </summary>
	public SharedMemoryOptions(string name, string directory, long capacity)
	{
		this.name = name;
		this.directory = directory;
		this.capacity = capacity;
	}
}
