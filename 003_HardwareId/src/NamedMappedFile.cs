/*
 * Creates a memory mapping that processes share by name, with no backing file, or opens it if it
 * already exists. Disposing releases this process's handle.
 */
using System;
using System.IO.MemoryMappedFiles;

internal sealed class NamedMappedFile : cjfovxrn, IDisposable
{
	private readonly MemoryMappedFile mappedFile;

	internal NamedMappedFile(MappedFileOptions options)
	{
		// The options name gets a fixed prefix, so every process using the same options name
		// reaches the same mapping.
		this.mappedFile = MemoryMappedFile.CreateOrOpen("file://" + options.Name, options.Capacity, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, HandleInheritability.None);
	}

	public MemoryMappedFile tsqyodru
	{
		get
		{
			return this.mappedFile;
		}
	}

	public void Dispose()
	{
		this.tsqyodru.Dispose();
	}
}
