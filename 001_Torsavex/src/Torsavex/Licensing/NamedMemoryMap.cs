using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
	internal sealed class NamedMemoryMap : lmsfghde, IDisposable
	{
		private readonly MemoryMappedFile mappedFile;

		internal NamedMemoryMap(SharedMemoryOptions options)
		{
			mappedFile = MemoryMappedFile.CreateOrOpen(lmsfghmz.obehuwys(5638) + options.Name, options.Capacity, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, HandleInheritability.None);
		}

		public MemoryMappedFile wfhpwdni
		{
			get { return mappedFile; }
		}

		public void Dispose() => wfhpwdni.Dispose();
	}
}
