using System;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
	internal interface lmsfghde : IDisposable
	{
		MemoryMappedFile wfhpwdni { get; }
	}
}
