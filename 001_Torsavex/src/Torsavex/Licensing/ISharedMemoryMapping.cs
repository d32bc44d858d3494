using System;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
	internal interface ISharedMemoryMapping : IDisposable
	{
		MemoryMappedFile MappedFile { get; }
	}
}
