/*
 * Opens or creates a system-named memory mapping whose name is a fixed prefix plus options.Name,
 * so processes using the same name share it; disposal releases this instance's handle.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
	internal sealed class NamedMemoryMap : ISharedMemoryMapping, IDisposable
	{
		private readonly MemoryMappedFile mappedFile;

		internal NamedMemoryMap(SharedMemoryOptions options)
		{
			mappedFile = MemoryMappedFile.CreateOrOpen(lmsfghmz.obehuwys(5638) + options.Name, options.Capacity, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, HandleInheritability.None);
		}

		public MemoryMappedFile MappedFile
		{
			get { return mappedFile; }
		}

		public void Dispose() => MappedFile.Dispose();
	}
}
