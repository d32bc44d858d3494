/*
 * Maps a ".cache" file, kept in a "file" subfolder of the configured directory, into memory and
 * deletes the file on disposal once no handle holds it open. The constructor reopens the file if
 * another handle has it open, otherwise recreates it, then maps it at the requested capacity.
 * Because leaveOpen is false, disposing the mapping also closes the stream.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

internal sealed class FileBackedMappedFile : cjfovxrn, IDisposable
{
	private readonly string path;

	private readonly MemoryMappedFile mappedFile;

	internal FileBackedMappedFile(MappedFileOptions options)
	{
		this.path = Path.Combine(options.DirectoryPath, "file");
		cjfovxov.agtmnqyf(this.path);
		this.path = Path.Combine(this.path, options.Name + ".cache");
		FileStream stream;
		// Reopening keeps the contents other handles are using; FileMode.Create would truncate the
		// file to zero length.
		if (FileBackedMappedFile.IsInUse(this.path))
		{
			stream = new FileStream(this.path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096);
		}
		else
		{
			stream = new FileStream(this.path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096);
		}
		try
		{
			this.mappedFile = MemoryMappedFile.CreateFromFile(stream, null, options.Capacity, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
		}
		catch
		{
			try
			{
				stream.Dispose();
			}
			catch
			{
				this.DeleteFileIfUnused();
			}
			throw;
		}
	}

	~FileBackedMappedFile()
	{
		this.Dispose(false);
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
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		try
		{
			if (disposing)
			{
				this.tsqyodru.Dispose();
			}
		}
		finally
		{
			// This runs in finally, so the delete is attempted even on the finalizer path, which
			// skips disposing the mapping.
			this.DeleteFileIfUnused();
		}
	}

	private void DeleteFileIfUnused()
	{
		if (FileBackedMappedFile.IsInUse(this.path))
		{
			return;
		}
		cjfovxov.agtmnqyg(this.path);
	}

	private static bool IsInUse(string filePath)
	{
		FileStream fileStream;
		try
		{
			// An exclusive open fails with an IOException while any other handle is open, and that
			// is read as in use. A missing file counts as unused.
			fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
		}
		catch (FileNotFoundException)
		{
			return false;
		}
		catch (IOException)
		{
			return true;
		}
		try
		{
		}
		finally
		{
			if (fileStream != null)
			{
				fileStream.Dispose();
			}
		}
		return false;
	}
}
