/*
 * Memory mapping created or opened under a name made of a fixed prefix plus options.Name, sized by
 * options.Capacity. xuyrkbdz exposes it, and Dispose disposes that mapping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;

internal sealed class NamedSharedMemory : tpiafoqb, IDisposable
{
	private readonly MemoryMappedFile mappedFile;

	public MemoryMappedFile xuyrkbdz => mappedFile;

	internal NamedSharedMemory(SharedMemoryOptions options)
	{
		mappedFile = MemoryMappedFile.CreateOrOpen(tpiafozv.dxjhseum(23740) + options.Name, options.Capacity, (MemoryMappedFileAccess)tpiafozw.dxjhseuq(1), (MemoryMappedFileOptions)tpiafozw.dxjhseuq(1), (HandleInheritability)tpiafozw.dxjhseuq(1));
	}

	public void Dispose() => xuyrkbdz.Dispose();
}
