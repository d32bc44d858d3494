/*
 * Creates a file-backed memory mapping. The backing file sits in a fixed subdirectory of
 * options.Directory and is named from options.Name plus a fixed suffix, so instances given the
 * same options open the same file. The mapping takes ownership of the file stream, and if setup or
 * disposal fails, the code falls back to deleting the file.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
	internal sealed class FileBackedMemoryMap : ISharedMemoryMapping, IDisposable
	{
		private readonly string path;
		private readonly MemoryMappedFile mappedFile;

		internal FileBackedMemoryMap(SharedMemoryOptions options)
		{
			this.path = Path.Combine(options.Directory, lmsfghmz.obehuwys(4151));
			// The subdirectory has to exist before the file can be created inside it.
			DirectoryHelper.EnsureExists(this.path);
			this.path = Path.Combine(this.path, options.Name + lmsfghmz.obehuwys(8048));
			FileStream fileStream;
			// FileShare.ReadWrite lets other processes hold the same file open for reading and
			// writing at the same time.
			if (!FileExists(this.path))
			{
				fileStream = new FileStream(this.path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
			}
			else
				fileStream = new FileStream(this.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);

			try
			{
				// Because leaveOpen is false, disposing the mapping also closes fileStream; a
				// capacity larger than the file grows the file on disk.
				mappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, options.Capacity, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
			}
			catch
			{
				try
				{
					fileStream.Dispose();
				}
				catch
				{
					this.DeleteFile();
				}
				throw;
			}
		}

		~FileBackedMemoryMap()
		{
			this.Dispose(false);
		}

		public MemoryMappedFile MappedFile
		{
			get { return mappedFile; }
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					mappedFile.Dispose();
				}
				catch
				{
					this.DeleteFile();
				}
			}
		}

		private void DeleteFile()
		{
			File.Delete(path);
		}

		private static bool FileExists(string fileName)
		{
			return File.Exists(fileName);
		}
	}
}
